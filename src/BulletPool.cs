/*
 * Start fills one queue per Pool with size inactive copies of its prefab, keyed by the pool's tag.
 * spawnFromPool takes the front bullet, places, aims and launches it, then puts it back at the end
 * of the queue. With 10 per pool, the eleventh shot reuses the first bullet even if that bullet is
 * still flying.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bullets made once per pool at the start and reused, the oldest first.
/// </summary>
public class BulletPool : MonoBehaviour
{
    [System.Serializable]
    public class Pool
    {
        public string tag;
        public GameObject prefab;
        public int size;
    }

    public static BulletPool Instance;

    public List<Pool> pools;
    Dictionary<string, Queue<GameObject>> poolDictionary;

    void Awake() {
        Instance = this;
    }

    void Start() {
        poolDictionary = new Dictionary<string, Queue<GameObject>>();
        foreach (Pool pool in pools) {
            Queue<GameObject> objectPool = new Queue<GameObject>();
            for (int i = 0; i < pool.size; i++) {
                GameObject bullet = Instantiate(pool.prefab, transform.position, Quaternion.identity);
                bullet.SetActive(false);
                objectPool.Enqueue(bullet);
            }
            // A tag that repeats makes Add throw.
            poolDictionary.Add(pool.tag, objectPool);
        }
    }

    /// <summary>
    /// The bullet flies along its rotation's up at speed.
    /// </summary>
    public GameObject spawnFromPool(string tag, Vector3 position, float speed, Quaternion rotation) {
        // An unknown tag throws, and before Start has run the dictionary is still null.
        GameObject bullet = poolDictionary[tag].Dequeue();
        bullet.SetActive(true);
        bullet.transform.position = position;
        bullet.transform.rotation = rotation;
        bullet.GetComponent<Rigidbody2D>().velocity = rotation * Vector3.up * speed;
        poolDictionary[tag].Enqueue(bullet);
        return bullet;
    }
}

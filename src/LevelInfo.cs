using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level-wide values and state that the scripts of a floor read, and the transitions to the next
/// floor, a reload and death.
/// </summary>
public class LevelInfo : MonoBehaviour
{
    public static LevelInfo Instance;

    public int maxHealth;
    public float maxForceBar;
    public float enemySpeed;
    public float enemyFireRate;
    public float playerFireRate;
    public float bulletSpeed;

    protected int playerHealth;
    protected float forceBar;
    protected bool paused;

    public float getForceBar() {
        return forceBar;
    }

    public void setForceBar(float newForce) {
        forceBar = newForce;
    }

    public float getMaxForceBar() {
        return maxForceBar;
    }

    public bool getPaused() {
        return paused;
    }

    public float getEnemySpeed() {
        return enemySpeed;
    }

    public float getEnemyFireRate() {
        return enemyFireRate;
    }

    public float getPlayerFireRate() {
        return playerFireRate;
    }

    public float getBulletSpeed() {
        return bulletSpeed;
    }

    /// <summary>
    /// Stops scaled time; Update still runs, so only unscaled fades go on.
    /// </summary>
    public void pause() {
        paused = true;
        Time.timeScale = 0;
    }

    public virtual void actuallyNextFloor() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void actuallyLoadFloor() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void actuallyDie() {
        SceneManager.LoadScene(0);
    }
}

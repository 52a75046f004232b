using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialogue box: shows a block of sentences one at a time, Space for the next; texting stays true
/// until the last one is closed.
/// </summary>
public class TextManager : MonoBehaviour
{
    public static TextManager Instance;

    public GameObject textBox;
    public bool texting;
    string[] sentences;
    int index;

    void Awake() {
        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (Instance != this) {
            Destroy(gameObject);
        }
    }

    void Update() {
        if (texting && Input.GetKeyDown(KeyCode.Space)) {
            showSentence(index + 1);
        }
    }

    public void setSentences(string[] newSentences) {
        sentences = newSentences;
    }

    public void startText() {
        texting = true;
        textBox.SetActive(true);
        showSentence(0);
    }

    void showSentence(int newIndex) {
        index = newIndex;
        if (index < sentences.Length) {
            textBox.GetComponent<Text>().text = sentences[index];
        }
        else {
            textBox.SetActive(false);
            texting = false;
        }
    }
}

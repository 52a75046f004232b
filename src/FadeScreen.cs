/*
 * Fades the full-screen Image's alpha toward a target, then tells LevelInfo to carry out the step
 * named by the type string. fadeScreen only starts the coroutine. The game reacts only after the
 * fade has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FadeScreen : MonoBehaviour
{
    Image screen;

    // Start is called before the first frame update
    void Start()
    {
        screen = GetComponent<Image>(); 
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void fadeScreen(float alpha, float time, string type) {
        StartCoroutine(fade(alpha, time, type));
    }

    IEnumerator fade(float alpha, float time, string type) {
        // The fade waits with unscaled real time and steps with Time.unscaledDeltaTime, so it
        // still runs when the game is paused. TutorialManager pauses just before it calls
        // fadeScreen.
        yield return new WaitForSecondsRealtime(0.2f);
        // Alpha moves by 1/time per second. For example, with time 0.5 the rate is 2 per second,
        // so going from 0 toward 1 stops the loop near 0.9 after about 0.45 s. The alpha then
        // snaps to the target.
        float fadeSpeed = 1.0f / time;
        Color newColor = screen.color;

        while (Mathf.Abs(newColor.a - alpha) > 0.1f) {
            if (newColor.a >= alpha) {
                newColor.a -= fadeSpeed * Time.unscaledDeltaTime;
                screen.color = newColor;
            } 
            else {
                newColor.a += fadeSpeed * Time.unscaledDeltaTime;
                screen.color = newColor;
            }
            yield return null;
        }
        newColor.a = alpha;
        screen.color = newColor;

        // Any type other than NEXT, LOAD or DEATH only fades and then calls nothing.
        LevelInfo levelInfo = LevelInfo.Instance;

        if (type == "NEXT") {
            levelInfo.actuallyNextFloor();
        } else if (type == "LOAD") {
            levelInfo.actuallyLoadFloor();
        } else if (type == "DEATH") {
            levelInfo.actuallyDie();
        }
    }
}

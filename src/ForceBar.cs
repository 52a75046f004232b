/*
 * Draws the force meter from LevelInfo's current and maximum force, and can flash the bar red.
 * Start caches the "Fill" and "Bar" images, which it looks up by name across the scene, and keeps
 * their colours. Update polls LevelInfo every frame and resizes the fill only when either value
 * has changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ForceBar : MonoBehaviour
{
    GameObject fill;
    GameObject bar;
    float currForce, maxForce;
    float barSize;
    Image fillImage;
    Image barImage;
    Color origColor;
    Color barColor;

    // Start is called before the first frame update
    void Start()
    {
        fill = GameObject.Find("Fill");
        bar = GameObject.Find("Bar");
        fillImage = fill.GetComponent<Image>();
        barImage = bar.GetComponent<Image>();
        origColor = fillImage.color;
        barColor = barImage.color;
        barSize = GetComponent<RectTransform>().rect.width;

        currForce = LevelInfo.Instance.getForceBar();
        maxForce = LevelInfo.Instance.getMaxForceBar();
        updateBar(currForce / maxForce);
    }

    // Update is called once per frame
    void Update()
    {
        // Caching both values means the RectTransform is rewritten only on a change, not every
        // frame.
        if (LevelInfo.Instance.getForceBar() != currForce || LevelInfo.Instance.getMaxForceBar() != maxForce)
        {
            currForce = LevelInfo.Instance.getForceBar();
            maxForce = LevelInfo.Instance.getMaxForceBar();

            updateBar(currForce / maxForce);
        }
    }

    /// <summary>
    /// The fill's right edge is pulled in from the right by the empty share of the width, which is
    /// read again each call. For example, a width of 200 and a percentage of 0.25 gives offsetMax.x
    /// = -150, so the fill covers the left 50.
    /// </summary>
    void updateBar(float percentage) {
        barSize = GetComponent<RectTransform>().rect.width;
        fill.GetComponent<RectTransform>().offsetMax = new Vector2(-barSize * (1.0f - percentage),
                                                                    fill.GetComponent<RectTransform>().offsetMax.y);
    }

    public void flashRed() {
        StartCoroutine(flash(0.35f));
    }

    /// <summary>
    /// Alternates both images between the dark red and their cached colours about every 0.075 s,
    /// for 0.35 s of scaled time. Because nextInterval starts at 0, the first frame turns red. At
    /// the end both images get their original colours back, whatever phase the toggle was in.
    /// </summary>
    IEnumerator flash(float time) {
        float currTime = 0;
        float interval = 0.075f;
        float nextInterval = 0;
        bool flash = false;
        Color newColor = new Color(0.4862745f, 0.0f, 0.11764706f);

        while (currTime < time) {
            currTime += Time.deltaTime;
            if (currTime > nextInterval) {
                nextInterval = currTime + interval;

                if (flash) {
                    barImage.color = barColor;
                    fillImage.color = origColor;
                } else {
                    barImage.color = newColor;
                    fillImage.color = newColor;
                }
                flash = !flash;
            }
            yield return null;
        }

        fillImage.color = origColor;
        barImage.color = barColor;
    }
}

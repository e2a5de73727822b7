/*
 * Starts a 10-second move of go, jumps it to 5 seconds in, applies that position at once and
 * pauses it. After 5 seconds of unscaled time, Update resumes it once. go2 gets punch-eased scale
 * tweens of 1.5× on each axis.
 */
using UnityEngine;

public class TestingIssue2 : MonoBehaviour
{
    public RectTransform rect;

    public GameObject go;

    public GameObject go2;

    private LTDescr descr;

    private bool set;

    private void Start()
    {
        descr = LeanTween.move(go, new Vector3(0f, 0f, 100f), 10f);
        // passed sets the elapsed time, and updateNow applies the position for it before the
        // pause.
        descr.passed = 5f;
        descr.updateNow();
        descr.pause();

        LeanTween.scaleX(go2, (go2.transform.localScale * 1.5f).x, 15f).setEase(LeanTweenType.punch);
        LeanTween.scaleY(go2, (go2.transform.localScale * 1.5f).y, 15f).setEase(LeanTweenType.punch);
        LeanTween.scaleZ(go2, (go2.transform.localScale * 1.5f).z, 15f).setEase(LeanTweenType.punch);
    }

    private void Update()
    {
        if (Time.unscaledTime > 5f && !set)
        {
            // The flag keeps resume and the log to a single run.
            set = true;
            descr.resume();
            Debug.Log("resuming");
        }
    }
}

/*
 * Creates two 2-second move tweens on this object, each paused by its id right away. A resumes the
 * move toward (100,100,100), and D resumes the move back to the origin.
 */
using UnityEngine;

public class TestingIssue : MonoBehaviour
{
    private LTDescr lt;

    private LTDescr ff;

    private int id;

    private int fid;

    private void Start()
    {
        // LeanTween is initialised before any tween is created.
        LeanTween.init();

        lt = LeanTween.move(gameObject, 100f * Vector3.one, 2f);
        id = lt.id;
        LeanTween.pause(id);

        ff = LeanTween.move(gameObject, Vector3.zero, 2f);
        fid = ff.id;
        LeanTween.pause(fid);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            LeanTween.resume(id);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            LeanTween.resume(fid);
        }
    }
}

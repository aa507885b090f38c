using UnityEngine;

/// <summary>
/// Fades a CanvasGroup's alpha or scales an object over time, then sends an optional message.
/// </summary>
public class CustomAnimator : MonoBehaviour
{
    private bool fade;
    private float from, to, time, elapsed;
    private string oncomplete;
    private GameObject target;

    public static void Fade(GameObject go, float from, float to, float time)
    {
        animate(go, true, from, to, time, null, null);
    }

    public static void Scale(GameObject go, float from, float to, float time, string oncomplete = null, GameObject target = null)
    {
        animate(go, false, from, to, time, oncomplete, target);
    }

    static void animate(GameObject go, bool fade, float from, float to, float time, string oncomplete, GameObject target)
    {
        foreach (var running in go.GetComponents<CustomAnimator>())
        {
            if (running.fade == fade)
            {
                Destroy(running);
            }
        }
        var animator = go.AddComponent<CustomAnimator>();
        animator.fade = fade;
        animator.from = from;
        animator.to = to;
        animator.time = time;
        animator.oncomplete = oncomplete;
        animator.target = target != null ? target : go;
        animator.apply(from);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        apply(Mathf.Lerp(from, to, elapsed / time));
        if (elapsed >= time)
        {
            Destroy(this);
            if (oncomplete != null)
            {
                target.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void apply(float value)
    {
        if (fade)
        {
            var group = GetComponent<CanvasGroup>();
            if (group == null)
            {
                group = gameObject.AddComponent<CanvasGroup>();
            }
            group.alpha = value;
        }
        else
        {
            transform.localScale = Vector3.one * value;
        }
    }
}

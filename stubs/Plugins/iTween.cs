// Replacement for iTween's ShakePosition: shakes the object's local position within x/y for `time` seconds, then puts it back.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 _start;
    private float _x;
    private float _y;
    private float _time;
    private float _elapsed;

    /// <summary>
    /// Reads "x", "y" and "time" from the arguments. A shake that is still running restarts from the same rest position; the component stays, idle, between shakes.
    /// </summary>
    public static void ShakePosition(GameObject p_target, Hashtable p_args)
    {
        iTween shake = p_target.GetComponent<iTween>();
        if (shake == null)
        {
            shake = p_target.AddComponent<iTween>();
            shake.enabled = false;
        }
        if (!shake.enabled)
        {
            shake._start = p_target.transform.localPosition;
            shake.enabled = true;
        }
        shake._x = p_args.ContainsKey("x") ? System.Convert.ToSingle(p_args["x"]) : 0f;
        shake._y = p_args.ContainsKey("y") ? System.Convert.ToSingle(p_args["y"]) : 0f;
        shake._time = p_args.ContainsKey("time") ? System.Convert.ToSingle(p_args["time"]) : 1f;
        shake._elapsed = 0f;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        if (_elapsed >= _time)
        {
            transform.localPosition = _start;
            enabled = false;
            return;
        }
        // The shake fades out over its time, as iTween's does.
        float amount = 1f - _elapsed / _time;
        transform.localPosition = _start + new Vector3(Random.Range(-_x, _x) * amount, Random.Range(-_y, _y) * amount, 0f);
    }
}

using UnityEngine;

/// <summary>
/// A stray bird's join trigger: when a flock bird touches it, the stray joins the flock
/// (JoinEvent), once. A stray with no skin takes a random one of the user's.
/// </summary>
public class JoinGroup : MonoBehaviour
{
    private Bird _bird;
    private bool _joined;

    private Bird Bird
    {
        get
        {
            if (_bird == null)
            {
                _bird = GetComponentInParent<Bird>();
            }
            return _bird;
        }
    }

    private void Start()
    {
        SetSkin();
    }

    private void OnTriggerEnter2D(Collider2D p_other)
    {
        if (_joined || Bird == null)
        {
            return;
        }
        Bird other = p_other.GetComponentInParent<Bird>();
        if (other != null && other != Bird && GameplayController.BirdContains(other) && !GameplayController.BirdContains(Bird))
        {
            _joined = true;
            SetSkin();
            NotificationSystem.Publish(new JoinEvent(Bird, Bird.Skin));
        }
    }

    private void SetSkin()
    {
        if (Bird != null && Bird.Skin == null)
        {
            Bird.SetSkin(RandomSkin.GetRandom(false, false));
        }
    }
}

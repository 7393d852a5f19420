using UnityEngine;

/// <summary>
/// Reads the player's touch: the first one starts the round, and every one flaps the flock with
/// m_flapCoef (x is the forward speed, y the flap's upward speed).
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;
    public Vector2 m_flapCoef = new Vector2(2f, 6f);

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!GameController.IsStarted)
            {
                GameController.StartGame();
            }
            GameplayController.Flap(m_flapCoef);
        }
    }
}

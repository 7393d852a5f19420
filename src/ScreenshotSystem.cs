/*
 * Keeps a square capture of the game view for previews and sharing. Start sets a static instance
 * and sizes the buffers from the screen, halving both sides above 2000 pixels tall; every capture
 * renders into one RenderTexture and copies a square of side _width. CaptureScreenshot() grabs the
 * main camera around the player without the UI layer and marks the sprite dirty for GetSprite to
 * rebuild lazily. The prefab overload renders a separate camera two frames later and writes a PNG
 * to FilePath.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenshotSystem : MonoBehaviour
{
    // methods
    public static string FilePath()
    {
        return Application.persistentDataPath + "/screenshot.png";
    }

    public void Start()
    {
        _instance = this;
        _width = Screen.width;
        _height = Screen.height;
        if (_height > 2000)
        {
            _width /= 2;
            _height /= 2;
        }
        // Square crop: a 1440×2960 screen becomes 720×1480, and both textures are 720×720.
        _rect = new Rect(0.0f, 0.0f, _width, _width);
        _renderTexture = new RenderTexture(_width, _height, 24);
        _texture = new Texture2D(_width, _width, TextureFormat.RGB24, false);
        _textureShare = new Texture2D(_width, _width, TextureFormat.RGB24, false);

        NotificationSystem.Subscribe(this);
    }

    public static Sprite GetSprite()
    {
        if (_instance._dirty)
        {
            _instance._dirty = false;
            _instance._sprite = Sprite.Create(_instance._texture, _instance._rect, Vector2.zero);
        }
        return _instance._sprite;
    }

    public void HandleEvent(StartGameEvent p_event)
    {
        if (p_event.m_delay)
        {
            _dirty = false;
            _timer = 0.0f;
            CaptureScreenshot();
        }
    }

    private void LateUpdate()
    {
        if (GameController.IsStarted && !GameController.IsGameOver && !GameController.IsPaused && !GameController.IsResuming)
        {
            _timer += Time.deltaTime;
        }
        // The timer only advances during live, unpaused play, so a capture is taken every
        // m_frequency seconds of play (20 by default).
        if (_timer > m_frequency)
        {
            _timer = 0.0f;
            CaptureScreenshot();
        }
    }

    public static void CaptureScreenshot(GameObject p_gameObject)
    {
        _instance.StartCoroutine(_instance.Capture(p_gameObject));
    }

    IEnumerator Capture(GameObject p_screenshotPrefab)
    {
        if (p_screenshotPrefab != null)
        {
            Camera renderCamera = p_screenshotPrefab.GetComponent<Camera>();
            if (renderCamera != null)
            {
                // Set on the prefab before Instantiate so the clone's camera targets the shared
                // RenderTexture as well.
                renderCamera.targetTexture = _renderTexture;
            }
        }
        GameObject obj = Instantiate(p_screenshotPrefab);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Camera camera = obj.GetComponent<Camera>();
        if (camera != null)
        {
            camera.Render();

            RenderTexture.active = _renderTexture;
            // Reads the vertically centred square, e.g. (1480 - 720) / 2 = 380 for the example
            // above.
            _textureShare.ReadPixels(new Rect(0.0f, (_height - _width) / 2, _width, _width), 0, 0);
            _textureShare.Apply();
            camera.targetTexture = null;
            RenderTexture.active = null;           
            File.WriteAllBytes(FilePath(), _textureShare.EncodeToPNG());
        }
        Destroy(obj);
    }

    public static void CaptureScreenshot()
    {
        int mask = Camera.main.cullingMask;
        Camera renderCamera = Camera.main;

        // Centres the crop on the player's screen y, halved to match the smaller buffer when
        // needed, then clamps it inside the texture. With height 1480 and width 720, y = 1400
        // gives 760 (the top edge) and y = 100 gives 0.
        Vector3 coord = renderCamera.WorldToScreenPoint(GameplayController.PlayerPosition);
        if (Screen.height > 2000)
        {
            coord /= 2.0f;
        }
        int y = (int)coord.y - _width / 2;
        if (_height - coord.y < _width / 2)
        {
            y = _height - _width;
        }
        else if (coord.y < _width / 2)
        {
            y = 0;
        }

        // Hides the UI layer for this render only; the mask and target are restored below.
        renderCamera.cullingMask = ~(1 << LayerMask.NameToLayer("UI"));
        renderCamera.targetTexture = _instance._renderTexture;
        renderCamera.Render();
        RenderTexture.active = _instance._renderTexture;

        _instance._texture.ReadPixels(new Rect(0.0f, y, _width, _width), 0, 0);
        _instance._texture.Apply();
        _instance._dirty = true;
        renderCamera.cullingMask = mask;
        renderCamera.targetTexture = null;
        RenderTexture.active = null;
    }
    #region Variables
    public float m_frequency = 20.0f;
    private static ScreenshotSystem _instance;
    private RenderTexture _renderTexture;
    private Texture2D _texture;
    private Sprite _sprite;
    private Rect _rect;
    private Texture2D _textureShare;
    private bool _dirty;
    private float _timer;
    private static int _width;
    private static int _height;
    #endregion
}

/// <summary>
/// A preview's four stages: hidden, appearing, idle, then hiding again.
/// </summary>
public enum PreviewState
{
    Hide,
    AnimationAppear,
    Idle,
    AnimationHide
}

/// <summary>
/// Media capture modes, where Both holds 3, the sum of Photo 1 and Video 2.
/// </summary>
public enum MediaMode
{
    None = 0,
    Photo = 1,
    Video = 2,
    Both = 3,
}

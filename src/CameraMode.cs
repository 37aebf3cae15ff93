/// <summary>
/// Camera capture modes, where Both holds 3, the sum of Timelapse 1 and MotionDetection 2.
/// </summary>
public enum CameraMode
{
    None = 0,
    Timelapse = 1,
    MotionDetection = 2,
    Both = 3,
}

using System;

[Serializable]
public class CameraSettings
{
    public float distance = 6f;
    public float height = 2f;
}

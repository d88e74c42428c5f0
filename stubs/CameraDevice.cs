// Stand-in for the AR camera SDK that TakePicture uses: the host hands the device a frame of RGB888 pixels.
using System;
using UnityEngine;

public class Image
{
    public enum PIXEL_FORMAT { RGB888 }

    public int Width, Height, BufferWidth, BufferHeight, Stride;
    public byte[] Pixels;

    public Image(int width, int height, byte[] pixels)
    {
        Width = BufferWidth = width;
        Height = BufferHeight = height;
        Stride = width * 3;
        Pixels = pixels;
    }

    public void CopyToTexture(Texture2D texture) => Array.Copy(Pixels, texture.pixels, Math.Min(Pixels.Length, texture.pixels.Length));
}

public class CameraDevice
{
    public static CameraDevice Instance { get; } = new CameraDevice();

    // The frame the camera sees now; set by the host.
    public Image Frame;
    private bool rgb888;

    public void SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled) => rgb888 = enabled;

    // The frame, once its format has been enabled.
    public Image GetCameraImage(Image.PIXEL_FORMAT format) => rgb888 ? Frame : null;
}

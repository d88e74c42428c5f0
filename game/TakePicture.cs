/*
 * Shows a one-time on-screen button; on a later GUI pass it grabs the camera frame as RGB888, logs
 * its sizes, encodes it to PNG and writes it to persistent storage. The static flags are shared by
 * every instance.
 */
using UnityEngine;

public class TakePicture : MonoBehaviour
{
    private static bool hideButton = false;
    private static bool hasTakenShot;

    private void OnGUI()
    {
        if (!hideButton)
        {
            if (GUI.Button(new Rect(40, 80, 160, 40), "Take Picture"))
            {
                hideButton = true;
                hasTakenShot = true;
            }
        }
        else if (hasTakenShot)
        {
            Image.PIXEL_FORMAT format = Image.PIXEL_FORMAT.RGB888;
            CameraDevice.Instance.SetFrameFormat(format, true);

            CameraDevice cam = CameraDevice.Instance;
            Image imgFormatInfo = cam.GetCameraImage(format);

            string imgInfo = format + " image: \n";
            imgInfo += "  size: " + imgFormatInfo.Width + "x" + imgFormatInfo.Height + "\n";
            imgInfo += "  bufferSize: " + imgFormatInfo.BufferWidth + "x" + imgFormatInfo.BufferHeight + "\n";
            imgInfo += "  stride: " + imgFormatInfo.Stride;
            Debug.Log(imgInfo);

            Texture2D imgTexture = new Texture2D(imgFormatInfo.Width, imgFormatInfo.Height, TextureFormat.RGB24, false);
            imgFormatInfo.CopyToTexture(imgTexture);
            imgTexture.Apply();

            byte[] bytes = imgTexture.EncodeToPNG();
            // The texture is freed after encoding; only the PNG bytes are kept.
            Destroy(imgTexture);
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/SavedScreen.png", bytes);
            // hideButton stays true, so the button never reappears and only one picture is taken.
            hasTakenShot = false;
        }
    }
}

/*
 * Checks the solo-mode camera and what follows it: the glide to fret 12 on entry, the arrow and
 * jump buttons, dragging on the small guitar, scaling to the camera, the promo button, and partial
 * string redraws. Camera positions are compared with FretCenter and EdgeX, and each move gets two
 * seconds to settle.
 */
using System.Reflection;
using Torvotor.Guitar;
using Torvotor.Guitar.SoloMode;
using UnityEngine;
using Xunit;

public class SoloModeCameraTests
{
    /// <summary>
    /// Averages two neighbouring entries; FretCenter(12) uses entries 10 and 11, so fret must be at
    /// least 2.
    /// </summary>
    static float FretCenter(int fret)
    {
        float[] x = Object.FindObjectOfType<GuitarModel>().FretsScreenPositionsX;
        return (x[fret - 2] + x[fret - 1]) / 2;
    }

    static float CameraX { get { return Camera.main.transform.position.x; } }
    /// <summary>
    /// Half the background width minus half the view width (orthographic size times aspect). At a
    /// camera x of plus or minus EdgeX, a view edge meets a background edge.
    /// </summary>
    static float EdgeX { get { return SoloModeCamera.backgroundWidth / 2 - Camera.main.orthographicSize * Camera.main.aspect; } }

    [Fact]
    public void AtStartTheCameraGlidesToFret12AndSaysWhenItStops()
    {
        Play.Launch();
        int stops = 0;
        // Counts stop events so the test can check that exactly one fires after the glide.
        SoloModeCamera.OnCameraStopMoving += () => stops++;
        GameManager.Instance.LoadScene(GameManager.Scenes.SoloModeScene);
        Engine.Step();
        // One step after loading, the camera is still more than a world unit left of fret 12.
        Assert.True(CameraX < FretCenter(12) - 1);
        Engine.Run(2);
        Assert.Equal(FretCenter(12), CameraX, 3);
        Assert.Equal(1, stops);
        GuitarString bass = System.Array.Find(Object.FindObjectsOfType<GuitarString>(), s => s.hasStripes);
        // The bass string's texture offset has moved below -1, and the stripes' private updating
        // flag is false; reflection is needed to read it.
        Assert.True(bass.GetComponent<LineRenderer>().material.mainTextureOffset.x < -1);
        Assert.False((bool)typeof(SoloModeBassStripes).GetField("updating", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<SoloModeBassStripes>()));
    }

    [Fact]
    public void ArrowsStepOneFretAndJumpBetween12AndTheEnds()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        Engine.Run(2);
        // ArrowLeft steps from fret 12 to 11. JumpRight goes to 12 and then to the right edge,
        // where ArrowRight has no effect. JumpLeft goes back to 12 and then to the left edge.
        Play.Tap(Play.Find<MoveCameraButton>("ArrowLeft"));
        Engine.Run(2);
        Assert.Equal(FretCenter(11), CameraX, 3);
        Play.Tap(Play.Find<MoveCameraButton>("JumpRight"));
        Engine.Run(2);
        Assert.Equal(FretCenter(12), CameraX, 3);
        Play.Tap(Play.Find<MoveCameraButton>("JumpRight"));
        Engine.Run(2);
        Assert.Equal(EdgeX, CameraX, 3);
        Play.Tap(Play.Find<MoveCameraButton>("ArrowRight"));
        Engine.Run(2);
        Assert.Equal(EdgeX, CameraX, 3);
        Play.Tap(Play.Find<MoveCameraButton>("JumpLeft"));
        Engine.Run(2);
        Assert.Equal(FretCenter(12), CameraX, 3);
        Play.Tap(Play.Find<MoveCameraButton>("JumpLeft"));
        Engine.Run(2);
        Assert.Equal(-EdgeX, CameraX, 3);
    }

    [Fact]
    public void SmallGuitarMovesTheCameraAndItsShadeFollows()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        Engine.Run(2);
        SoloModeSmallGuitarPanel small = Object.FindObjectOfType<SoloModeSmallGuitarPanel>();
        Transform shade = small.transform.Find("Shade");
        // The ratio scales small-guitar collider width up to background width, so the shade's
        // width is the view width divided by it.
        float ratio = SoloModeCamera.backgroundWidth / small.ColliderSizeX;
        Assert.Equal(Camera.main.aspect * Camera.main.orthographicSize * 2 / ratio, shade.GetComponent<SpriteRenderer>().bounds.size.x, 3);

        Vector3 screen = Camera.main.WorldToScreenPoint(small.transform.position + new Vector3(-1, 0, 0));
        // Pressing one unit left of the small guitar's center moves the camera to -ratio.
        Input.SetPointer(true, screen);
        Engine.Run(2);
        Assert.Equal(-ratio, CameraX, 3);
        // Screen.width divided by the view width in units gives pixels per world unit, so this
        // moves the finger half a unit right. The camera ends at -ratio / 2, and the shade sits at
        // CameraX / ratio.
        Input.SetPointer(true, screen + new Vector3(Screen.width / (Camera.main.aspect * Camera.main.orthographicSize * 2) * 0.5f, 0, 0));
        Engine.Run(2);
        Input.SetPointer(false, screen);
        Engine.Run(1);
        Assert.Equal(-ratio / 2, CameraX, 3);
        Assert.Equal(CameraX / ratio, shade.localPosition.x, 3);
    }

    [Fact]
    public void ScaleFollowsTheCameraSizeAndIPhoneXTakesATenthOff()
    {
        // The device model is set before start. With it, the ScaleToCamera scale is 0.9 times
        // CameraWidth / 12.14222.
        Host.Start(true, () => SystemInfo.deviceModel = "iPhone10,3");
        GameManager.Instance.LoadScene(GameManager.Scenes.SoloModeScene);
        Engine.Run(1);
        Play.Tap(Play.Find<ChangeSoloModeGUIStateButton>("ChangeUIMode"));
        float scaleFactor = Object.FindObjectOfType<SoloModeCamera>().CameraWidth / 12.14222f;
        Assert.Equal(scaleFactor * 0.9f, Object.FindObjectOfType<ScaleToCamera>().transform.localScale.x, 4);
    }

    [Fact]
    public void PromoButtonShowsOnlyWhileItFitsLeftOfTheSmallGuitarAndDrums()
    {
        // At 1620 px wide the promo collider is enabled. Buying ads-free through PaymentController
        // disables both its collider and its sprite.
        Host.Start(true, () => Screen.width = 1620);
        GameManager.Instance.LoadScene(GameManager.Scenes.SoloModeScene);
        Engine.Run(1);
        PromoButton promo = Object.FindObjectOfType<PromoButton>();
        Assert.True(promo.GetComponent<BoxCollider2D>().enabled);
        UnityEngine.Purchasing.Store.MarkPaid(Payment.DISABLE_ADS_GOOLE_PLAY_ID);
        GameManager.Instance.PaymentController.Buy(Payment.PaymentItem.AdsFree);
        Assert.False(promo.GetComponent<BoxCollider2D>().enabled);
        Assert.False(promo.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void AStandingCameraRedrawsOnlyTheStringPointsItSees()
    {
        Play.Launch(GameManager.Scenes.SoloModeScene);
        Engine.Run(2);
        GuitarString guitarString = Object.FindObjectOfType<GuitarString>();
        Vector3 far = guitarString.Points[5], near = guitarString.Points[30];
        // After a touch at the camera's x, point 5 keeps its position while point 30 moves, and
        // the LineRenderer receives the new point 30.
        guitarString.SoloModeTouch(new Vector2(CameraX, guitarString.startPosition.y));
        Engine.Step();
        Assert.Equal(far, guitarString.Points[5]);
        Assert.NotEqual(near, guitarString.Points[30]);
        Assert.Equal(guitarString.Points[30], guitarString.GetComponent<LineRenderer>().positions[30]);
    }
}

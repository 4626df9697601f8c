/*
 * Animates one guitar string as a polyline in a LineRenderer and fades the string's mixer volume
 * when it is suppressed. InitString samples evenly spaced points between startPosition and
 * endPosition and keeps a rest copy. The pull and touch handlers bend the working points away from
 * those rest values. The coroutines push the points to the renderer each frame: PullShake runs
 * while the string is held, and StringShake runs after a release or tap and damps the string back.
 * Loops cover only the points the visible index helpers report. Suppress sets the string's mixer
 * parameter to 0, then after 0.1 s damps it toward -80, and listens for chord mode string plays to
 * restore it.
 */
using Torvotor.Audio;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Torvotor.Utils;

// Helper script for guitar string animation.
// Manages applying physics sine wave on specific point of string after stroke.
namespace Torvotor.Guitar
{
    public class GuitarString : MonoBehaviour
    {
        /// <summary>
        /// Both ends must be assigned before Start runs, because InitString spaces the points
        /// between them and derives stepX, alpha and beta from them.
        /// </summary>
        [HideInInspector]
        public Vector3 startPosition; // Start point of the guitar string

        [HideInInspector]
        public Vector3 endPosition; // End point of the guitar string

        private int id; // Unique guitar string identifyer

        public int Id
        {
            get
            {
                return id;
            }
            // Setting the id also picks the mixer volume parameter for that string; ids 0 to 5
            // each map to one parameter, and any other id leaves the previously chosen parameter
            // unchanged.
            set
            {
                id = value;
                switch (id)
                {
                    case 0:
                        volumeParameter = AudioManager.AudioMixerParameters.String0Volume;
                        break;
                    case 1:
                        volumeParameter = AudioManager.AudioMixerParameters.String1Volume;
                        break;
                    case 2:
                        volumeParameter = AudioManager.AudioMixerParameters.String2Volume;
                        break;
                    case 3:
                        volumeParameter = AudioManager.AudioMixerParameters.String3Volume;
                        break;
                    case 4:
                        volumeParameter = AudioManager.AudioMixerParameters.String4Volume;
                        break;
                    case 5:
                        volumeParameter = AudioManager.AudioMixerParameters.String5Volume;
                        break;
                    default:
                        break;
                }
            }
        }

        private AudioManager.AudioMixerParameters volumeParameter;

        private AudioManager audioManager;
        /// <summary>
        /// outVolume receives the mixer value read on each fade step; volumeVelocity is the running
        /// velocity for SmoothDamp and is never reset here, so a restarted fade begins with the
        /// previous velocity.
        /// </summary>
        private float outVolume, volumeVelocity;
        private Coroutine suppressRoutine; // The running suppress delay or fade step

        private float volumeSmoothTime = 0.2f;
        /// <summary>
        /// Flipped between 1 and -1 on every PullShake frame so held points jitter up and down.
        /// </summary>
        private float pullShakeDirection = 1;
        /// <summary>
        /// Seconds that StringShake runs before the string snaps back to rest.
        /// </summary>
        private float shakeLength = 2.5f;

        private LineRenderer line; // Reference to lineRenderer component.
        /// <summary>
        /// These are the working positions. Pull and the touch methods change them, and only
        /// RedrawLine and the shake coroutines copy them into the LineRenderer. The Points getter
        /// hands out this same list.
        /// </summary>
        private List<Vector3> points;
        public List<Vector3> Points { get { return points; } }
        /// <summary>
        /// Pull and the touch methods compute each point from these rest positions, so a new touch
        /// replaces the previous bend rather than adding to it.
        /// </summary>
        private List<Vector3> initPoints;
        /// <summary>
        /// Slope and intercept of the straight string, y = alpha * x + beta, used to measure how
        /// far a touch lies above or below it.
        /// </summary>
        private float alpha, beta;
        /// <summary>
        /// factorY is shared scratch: StringPull and Release store the touch offset in it,
        /// ChordModeStringTouch stores the press scale, and PullShake overwrites it per point.
        /// </summary>
        private float factorY, factorX, stepX, yValue;

        // part of Vector3 calculations done to increase the performance
        private Vector3 tmpPoint;
        private Vector3 currentPosition;
        private Vector2 lastTouchPosition;
        /// <summary>
        /// 15 points in chord mode, 50 otherwise.
        /// </summary>
        private int movingPointsCount;
        /// <summary>
        /// This index is 1 outside chord mode, so point 0 stays pinned there; in chord mode it
        /// stays 0.
        /// </summary>
        private int firstMovingStringIndex;
        /// <summary>
        /// Reused as a loop bound or point index by whichever method runs; each method sets it
        /// before reading it.
        /// </summary>
        private int tmpInt;
        //

        private bool pullActive;

        private StringEffect stringEffect;
        private SoloModeCamera soloModeCamera;
        /// <summary>
        /// isCameraMoving widens the visible range to the whole string; isShaking stops a camera
        /// start from resetting the string mid-shake; isSuppress records the last Suppress request.
        /// </summary>
        private bool isCameraMoving, isShaking, isSuppress;
        public bool hasStripes;

        void Start()
        {
            soloModeCamera = FindObjectOfType<SoloModeCamera>();
            audioManager = AudioManager.Instance;
            // InitString must run before RedrawLine, which needs the points and stepX it sets up.
            InitString();
            RedrawLine();
            stringEffect = FindObjectOfType<GuitarModel>().stringEffect.Spawn(transform);
        }

        void OnEnable()
        {
            SoloModeCamera.OnCameraStartMoving += StartCameraMoving;
            SoloModeCamera.OnCameraStopMoving += StopCameraMoving;
        }

        void OnDisable()
        {
            SoloModeCamera.OnCameraStartMoving -= StartCameraMoving;
            SoloModeCamera.OnCameraStopMoving -= StopCameraMoving;
            // Also drops the OnPlayString handler that Suppress may have added, so a disabled
            // string stops receiving plays.
            ChordsModeController.OnPlayString -= PlaySuppressedString;
        }

        // Handles string pull event
        public float StringPull(Vector2 touchPosition)
        {
            // Only the first call of a drag resets the string, stops running coroutines and starts
            // PullShake; later calls while pullActive just bend the string again.
            if (!pullActive)
            {
                ResetString();
                StopAllCoroutines();
                pullActive = true;
                StartCoroutine(PullShake());
            }
            // Offset of the touch from the resting line at the same x: the sign gives the side and
            // the absolute value is returned as pull strength.
            yValue = alpha * touchPosition.x + beta;
            factorY = touchPosition.y - yValue;
            Pull(touchPosition);
            stringEffect.Touch(currentPointIndex(touchPosition.x));
            return Mathf.Abs(factorY);
        }

        // Handles string release event
        public void Release()
        {
            pullActive = false;
            // StopAllCoroutines ends PullShake and every other coroutine on this component,
            // including a pending suppress delay or fade.
            StopAllCoroutines();
            yValue = alpha * lastTouchPosition.x + beta;
            factorY = lastTouchPosition.y - yValue;
            // The last bend is reapplied with its offset capped at 0.1 either way, so an offset of
            // -0.3 becomes -0.1 and StringShake starts from a small bend.
            factorY = Mathf.Min(Mathf.Abs(factorY), 0.1f) * Mathf.Sign(factorY);
            Pull(lastTouchPosition);
            StartCoroutine(StringShake(1.5f));
        }

        // Activate string chord animtion
        public void ChordModeTouch(Vector2 touchPosition, bool press = false)
        {
            StopAllCoroutines();
            ChordModeStringTouch(touchPosition, press);
            StartCoroutine(StringShake(1.5f));
            stringEffect.Touch(currentPointIndex(touchPosition.x));
        }

        // Activate solo mode chord animtion
        public void SoloModeTouch(Vector2 touchPosition)
        {
            StopAllCoroutines();
            SoloModeStringTouch(touchPosition);
            StartCoroutine(StringShake(1.5f));
        }

        /// <summary>
        /// Truncates toward zero and is not clamped. With startPosition.x 0 and stepX 0.5, x = 3.2
        /// gives 6, and x = -0.3 also gives 0.
        /// </summary>
        public int currentPointIndex(float positionX)
        {
            return (int)((positionX - startPosition.x) / stepX);
        }

        // Get index of strip in first visible for camera space
        public int firstVisibleMovingPointIndex()
        {
            // While the solo camera is still, the range starts two points left of the camera's
            // left edge, clamped into the moving range; camera x 10, start x 0 and stepX 1 give 8.
            if(soloModeCamera && !isCameraMoving)
                return Mathf.Clamp((int)((soloModeCamera.CameraRect().x - startPosition.x) / stepX) - 2,
                    firstMovingStringIndex, movingPointsCount);
            return firstMovingStringIndex;
        }

        // Get index of strip in last visible for camera space
        public int lastVisibleMovingPointIndex()
        {
            // Two points past the right edge. Callers use it as an exclusive bound, so in the
            // fallback the final point, movingPointsCount - 1, is never moved.
            if(soloModeCamera && !isCameraMoving)
                return Mathf.Clamp((int)((soloModeCamera.CameraRect().x + soloModeCamera.CameraRect().width - startPosition.x) / stepX) + 2, 
                    firstMovingStringIndex, movingPointsCount);
            return movingPointsCount - 1;
        }

        public void Suppress(bool value)
        {
            // When the request changes to true, the handler is removed and re-added so it is
            // subscribed once; when it changes to false, only the flag clears and the handler
            // stays until PlaySuppressedString removes it.
            if (isSuppress != value)
            {
                isSuppress = value;
                if (isSuppress)
                {
                    ChordsModeController.OnPlayString -= PlaySuppressedString;
                    // The delay or fade already running is stopped through its handle, so no two
                    // fades run side by side.
                    if (suppressRoutine != null) StopCoroutine(suppressRoutine);
                    audioManager.AudioMixerSetParameter(volumeParameter, 0);
                    suppressRoutine = StartCoroutine(SuppressDelay(0.1f));
                    ChordsModeController.OnPlayString += PlaySuppressedString;
                }
            }
            else if (isSuppress)
            {
                // Calling Suppress(true) while already suppressed resets the parameter to 0 and
                // restarts the delay and fade.
                if (suppressRoutine != null) StopCoroutine(suppressRoutine);
                audioManager.AudioMixerSetParameter(volumeParameter, 0);
                suppressRoutine = StartCoroutine(SuppressDelay(0.1f));
            }
        }

        public void PlaySuppressedString(Vector3 touchPos, FretTouchResult fret)
        {
            // Plays on other strings are ignored; a play on this string restores its parameter to
            // 0 and, once the string is no longer suppressed, unsubscribes this handler.
            if (fret.StringIndex == Id)
            {
                audioManager.AudioMixerSetParameter(volumeParameter, 0);
                if (!isSuppress)
                {
                    ChordsModeController.OnPlayString -= PlaySuppressedString;
                }
            }
        }

        private IEnumerator SuppressDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            // The stored handle lets Suppress stop the fade.
            suppressRoutine = StartCoroutine(SuppressCoroutine());
        }

        /// <summary>
        /// Each step waits a frame and reads the value. While it is above -75, the step moves it
        /// once toward -80 with SmoothDamp over 0.2 s and starts a fresh copy of itself.
        /// suppressRoutine is set to each newest step, and the chain ends at -75 or lower.
        /// </summary>
        private IEnumerator SuppressCoroutine()
        {
            yield return null;
            audioManager.AudioMixerGetParameterValue(volumeParameter, out outVolume);
            if (outVolume > -75f)
            {
                audioManager.AudioMixerSetParameter(volumeParameter, Mathf.SmoothDamp(outVolume, -80f, ref volumeVelocity, volumeSmoothTime));
                suppressRoutine = StartCoroutine(SuppressCoroutine());
            }
        }

        // Compute the visible strip positions in pull event
        private Vector2 Pull(Vector2 touchPosition)
        {
            // Pull only changes points; PullShake, running for the whole drag, copies them into
            // the LineRenderer each frame.
            tmpInt = lastVisibleMovingPointIndex();
            for (var i = firstVisibleMovingPointIndex(); i < tmpInt; i++)
            {
                // Points farther from the touch than half the string length get factorX 0 and stay
                // at rest. For length 40, a point 5 away gives (20 - 5) / 35 ≈ 0.43, squared ≈
                // 0.18, so with factorY 0.5 it rises about 0.09.
                factorX = Mathf.Max(0, (endPosition.x - startPosition.x) / 2 - Mathf.Abs(touchPosition.x - points[i].x)) / 35; // Private var to avoid Garbage Collector
                // Magick numbers .5f and 35 as x factor changes smoothness and scope of mouse-grabbible points
                currentPosition = points[i];
                currentPosition.y = initPoints[i].y + factorY * factorX * factorX;
                points[i] = currentPosition;
            }
            // Below this x, points from the first visible one up to the touch point become a ramp;
            // with tmpInt 10 and that point 2 above start, point j rises 0.2 * j over rest.
            if (touchPosition.x < -15f)
            {
                // If neccersary starts string "stretching" to touch position
                tmpInt = currentPointIndex(touchPosition.x);
                for (int j = firstVisibleMovingPointIndex(); j <= tmpInt; j++)
                {
                    currentPosition = points[j];
                    currentPosition.y = initPoints[j].y + (points[tmpInt].y - startPosition.y) / tmpInt * j;
                    points[j] = currentPosition;
                }
            }
            // Kept for Release, which reapplies the bend here, and for the jitter in PullShake.
            lastTouchPosition = touchPosition;
            return touchPosition;
        }

        // Method initiates starting and end points (default positions) and calculates margins for rendering straight line and mouse interaction
        private void InitString()
        {
            line = GetComponent<LineRenderer>(); // Get reference to lineRenderer
            // Chord mode is detected by the presence of a ChordModeCamera in the scene.
            var chordModeCamera = FindObjectOfType<ChordModeCamera>() != null;
            
            if (chordModeCamera) // if chord mode
            {
                // One extra fixed vertex half a unit past endPosition follows the 15 points, and
                // the material is copied so the texture scale change affects this line only.
                movingPointsCount = 15;
                line.SetVertexCount(movingPointsCount + 1);
                line.SetPosition(movingPointsCount, endPosition + Vector3.right * 0.5f); // Starting points
                Material mat = new Material(line.material);
                mat.mainTextureScale = new Vector2(0.5f, 1);
                mat.mainTextureOffset = Vector2.zero;
                line.material = mat;
            }
            else
            {
                movingPointsCount = 50;
                line.SetVertexCount(movingPointsCount); // Starting points
                // Index 1 becomes the floor of the reset loop and of the visible range.
                firstMovingStringIndex = 1;
            }
            // Only an initial value; StringPull, Release and ChordModeStringTouch overwrite it
            // before Pull or a wave uses it.
            factorY = chordModeCamera ? 1 : .5f;
            
            float startX = startPosition.x; // Local variables to avoid Garbage Collector
            float startY = startPosition.y;
            float startZ = startPosition.z;

            // Both ends are included, so start x 0, end x 49 and 50 points give stepX 1.
            stepX = (endPosition.x - startX) / (movingPointsCount - 1);
            float stepY = (endPosition.y - startY) / (movingPointsCount - 1);

            points = new List<Vector3>();
            for (int i = 0; i < movingPointsCount; i++) // Loop through each moving point in the string 
            {
                tmpPoint = new Vector3(startX + stepX * i, startY + stepY * i, startZ);
                points.Add(tmpPoint);
                line.SetPosition(i, tmpPoint);
            }
            // Vector3 is a struct, so this copy keeps the rest positions independent of later
            // edits to points.
            initPoints = new List<Vector3>(points); // Saving default point values

            // Enables coordinate line by given values of local position
            alpha = (startPosition.y - endPosition.y) / (startPosition.x - endPosition.x);
            beta = startPosition.y - alpha * startPosition.x;
        }

        // Calculates sine wave on string intereaction
        private void SoloModeStringTouch(Vector2 touchPosition)
        {
            // Resets first, then lowers each visible point by sin((x - touch.x + 25) / 320). A
            // point at the touch drops about 0.08, and one 135 units to its right drops about
            // 0.48. The StringShake that follows updates the renderer.
            ResetString();
            tmpInt = lastVisibleMovingPointIndex();
            for (int i = firstVisibleMovingPointIndex(); i < tmpInt; i++)
            {
                currentPosition = points[i];
                currentPosition.y = initPoints[i].y - Mathf.Sin((currentPosition.x - touchPosition.x + 25f) / 320f);
                points[i] = currentPosition;
            }
            stringEffect.Touch(currentPointIndex(touchPosition.x));
        }

        // Calculates sine wave on string intereaction in chord mode
        private void ChordModeStringTouch(Vector2 touchPosition, bool press = false)
        {
            // A press bends to two thirds of a plain touch.
            factorY = press ? 0.66f : 1f;

            // Compares touch x with the string length, not its end. Within 5 of it, a shorter,
            // shallower wave is picked; length 30 and touch x 27 differ by 3 and take this branch.
            // No reset is done, but every visible point is recomputed from rest.
            if (Mathf.Abs(endPosition.x - startPosition.x - touchPosition.x) < 5)
            {
                tmpInt = lastVisibleMovingPointIndex();
                for (int i = firstVisibleMovingPointIndex(); i < tmpInt; i++)
                {
                    currentPosition = points[i];
                    currentPosition.y = initPoints[i].y - Mathf.Sin((currentPosition.x - touchPosition.x + 8) / 6) / 6 * factorY;
                    points[i] = currentPosition;
                }
            }
            else
            {
                tmpInt = lastVisibleMovingPointIndex();
                for (int i = firstVisibleMovingPointIndex(); i < tmpInt; i++)
                {
                    currentPosition = points[i];
                    currentPosition.y = initPoints[i].y - Mathf.Sin((currentPosition.x - touchPosition.x + 14) / 8) / 7 * factorY;
                    points[i] = currentPosition;
                }
            }
        }

        // Sets start and mid points position to default
        private void ResetString()
        {
            // Restores every moving point, but RedrawLine then writes only the visible range to
            // the renderer.
            for (int i = firstMovingStringIndex; i < movingPointsCount; i++)
            {
                points[i] = initPoints[i];
            }
            RedrawLine();
        }

        // Draws line with all assigned points
        private void RedrawLine()
        {
            tmpInt = lastVisibleMovingPointIndex();
            for (int i = firstVisibleMovingPointIndex(); i < tmpInt; i++)
            {
                line.SetPosition(i, points[i]);
            }
        }

        private void StartCameraMoving()
        {
            isCameraMoving = true;
            // Skipping the reset during a shake leaves the after-effect running.
            if(!isShaking)
                ResetString();
        }

        private void StopCameraMoving()
        {
            isCameraMoving = false;
        }

        // Method for animating after-effect of plucked strings
        private IEnumerator StringShake(float speed = 1.5f)
        {
            // Waits one frame, then each frame maps a displacement d to d * (dt * speed - 1). At
            // dt 0.02 and speed 1.5 the factor is -0.97, so the point crosses the rest line and
            // loses 3% per frame.
            float TimeElapsed = 0;

            yield return null;
            isShaking = true;
            TimeElapsed += Time.deltaTime;
            // Ends after shakeLength seconds or as soon as a new pull starts, then clears
            // isShaking and resets the string.
            while (TimeElapsed < shakeLength && !pullActive)
            {
                tmpInt = lastVisibleMovingPointIndex();
                for (int i = firstVisibleMovingPointIndex(); i < tmpInt; i++)
                {
                    currentPosition = points[i];
                    currentPosition.y -= (points[i].y - initPoints[i].y) * (2 - Time.deltaTime * speed);
                    points[i] = currentPosition;
                    line.SetPosition(i, points[i]);
                }
                yield return null;

                TimeElapsed += Time.deltaTime;
            }
            isShaking = false;
            ResetString();
        }

        // Method for making active guitar string with shaking on touch
        private IEnumerator PullShake()
        {
            while (pullActive)
            {
                // Each visible point moves by the smaller of sin((touch x - x) / 130) and (x -
                // start x) / 130; a point 13 from start and 65 left of the touch moves 0.1. This
                // adds onto the bend from Pull, and the per-frame flip makes it alternate.
                pullShakeDirection *= -1;
                tmpInt = lastVisibleMovingPointIndex();
                for (int i = firstVisibleMovingPointIndex(); i < tmpInt; i++)
                {
                    factorY = Mathf.Min(Mathf.Sin((lastTouchPosition.x - points[i].x) / 130), (points[i].x - startPosition.x) / 130);
                    currentPosition = points[i];
                    currentPosition.y += pullShakeDirection * factorY;
                    points[i] = currentPosition;
                    line.SetPosition(i, points[i]);
                }
                yield return null;
            }
        }
    }
}

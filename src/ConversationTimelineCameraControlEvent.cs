/*
 * Moves the main camera for a conversation event. When the flags are set, it hands a zoom level
 * and a pan point, each with its own time, to the CameraZoomer and CameraPanner components on the
 * object named "Main Camera". It then stores the done callback through the base Execute.
 */
using UnityEngine;
using System;

public class ConversationTimelineCameraControlEvent : ConversationTimelineEvent
{
    public bool ZoomCamera;
    public float zoomTime;
    public bool PanCamera;
    public bool FocusOnTarget;
    public string CameraTargetName;
    private Transform CameraTargetTransform;

    public float zoom = 1;
    public Vector2 panCoordinates;
    public float panTime;

    private CameraZoomer camZoomer;
    private CameraPanner camPanner;
    private float length;

    /// <summary>
    /// Reports the longer of zoomTime and panTime, so the event's endTime covers both moves. For
    /// example, a 2 s zoom and a 3.5 s pan give 3.5; a disabled move's time still counts.
    /// </summary>
    public override float duration
    {
        get
        {
            // Returns the longer of the two times.
            if (zoomTime >= panTime)
            {
                length = zoomTime;
            }
            if (zoomTime < panTime)
            {
                length = panTime;
            }
            return length;
        }
    }

    public override void Execute(string characterName, Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        if (ZoomCamera == true)
        {
            camZoomer = GameObject.Find("Main Camera").GetComponent<CameraZoomer>();
            camZoomer.isZooming = true;
            camZoomer.SetTargetPoint(zoom, zoomTime);
        }
        if (PanCamera == true)
        {
            camPanner = GameObject.Find("Main Camera").GetComponent<CameraPanner>();
            camPanner.isPanning = true;
            // With FocusOnTarget and a named target, the target's world x and y are written into
            // panCoordinates before the pan starts, and its z is dropped.
            if (FocusOnTarget == true)
            {
                // A null or empty name skips the lookup.
                if (!string.IsNullOrEmpty(CameraTargetName))
                {
                    CameraTargetTransform = GameObject.Find(CameraTargetName).GetComponent<Transform>();

                    Debug.Log("camera pan to " + CameraTargetTransform.position.x + " " + CameraTargetTransform.position.y);

                    panCoordinates = new Vector2(CameraTargetTransform.position.x, CameraTargetTransform.position.y);
                }
                if (string.IsNullOrEmpty(CameraTargetName))
                {
                    Debug.Log("You didn't name a target. Setting to default coordinates");
                    camPanner.SetTargetPoint(panCoordinates, panTime);
                }
            }
            camPanner.SetTargetPoint(panCoordinates, panTime);
        }

        base.Execute(characterName, onDoneCallbackEvent);
    }
}

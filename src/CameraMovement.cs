/*
 * Drives a 2D camera as a singleton: it follows a Rigidbody2D target by moving its own Rigidbody2D
 * in FixedUpdate, and in editor mode it also pans with the middle mouse button and zooms with the
 * scroll wheel. Init caches the camera, its starting offset, position and size, and must run
 * before FixedUpdate, Move or the visibility tests, which read those cached fields. FixedUpdate
 * eases the orthographic size and the follow offset toward targetSize and targetOffset, which
 * SetSize, SetOffset and ShiftOffset change. Coroutines handle one-off focusing, zooming and
 * moves, and FocusOnTarget turns active off so FixedUpdate does nothing until focusing ends.
 */
using UnityEngine;
using System.Collections;
using System;


public class CameraMovement : MonoBehaviour, IInitializable
{
    /// <summary>
    /// Following happens in either mode whenever target is set. EditorMode only adds the mouse drag
    /// and scroll handling at the end of FixedUpdate.
    /// </summary>
    public enum CameraMode { TargetMode, EditorMode }
    /// <summary>
    /// Move recomputes only the named axes from the target. With None the goal stays at the body's
    /// current position, so the camera holds still.
    /// </summary>
    public enum CameraFollowAxis { XY, X, Y, None }

    public bool fixedUpdate, useGyro;
    const string MAIN_TEXT = "_MainTex";

    /// <summary>
    /// Set in Awake, so when several instances exist, the last one to wake is the one returned.
    /// </summary>
    static CameraMovement _instance;

    public float gyroMultipiller = 1;

    /// <summary>
    /// Zooming sets zoomed and MovingToTarget sets focused when each runs to completion. No method
    /// here sets either flag back to false.
    /// </summary>
    bool zoomed, focused;
    float scroll, posX, posY;
    Vector3 tempPos, defPos, defCursor, savedPos;
    Camera _cam;
    /// <summary>
    /// True while the middle mouse button drag is in progress. The zoom and focus coroutines stop
    /// early when it is set.
    /// </summary>
    bool dragging;
    float savedSize = 0;
    Vector3 vel;
    /// <summary>
    /// The point Move aims at while followTarget is false. It holds (0,0) until StopFollow records
    /// a position.
    /// </summary>
    Vector2 lastTargetPos;
    Rigidbody2D _body;
    public float hue, sat, val;
    public Color main;
    GameObject bounds;
    Coroutine shifter;

    [SerializeField]
    CameraMode mode;
    [SerializeField]
    bool _active;
    [SerializeField]
    bool _enableDrag;
    [SerializeField]
    Rigidbody2D target;
    public CameraFollowAxis followAxis = CameraFollowAxis.XY;
    [SerializeField]
    float _followDamp;
    [SerializeField]
    Vector2 _offset = new Vector2();
    [SerializeField, Header("Physics Bounds")]
    bool createBounds;
    [SerializeField]
    float boundsOffset = 1;

    Transform _camTransform;

    [SerializeField, Header("Background")]
    float[] parallaxSpeed;
    [SerializeField]
    NebulaColor[] nebulaColors;
    [SerializeField]
    float backgroundSize;

    string[] layerNames;

    [SerializeField]
    bool fixedT;

    /// <summary>
    /// Stays null until some instance's Awake has run.
    /// </summary>
    public static CameraMovement Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        if (loadOnAwake)
        {
            Init();
        }
    }

    /// <summary>
    /// Caches the components and starting values that reset, SetDefaultOffset and FixedUpdate later
    /// restore or ease toward. It needs a Camera and a Rigidbody2D on the same object.
    /// </summary>
    public void Init()
    {
        _body = GetComponent<Rigidbody2D>();
        startOffset = offset;
        startPos = transform.position;
        _camTransform = transform;
        _cam = GetComponent<Camera>();
        startSize = _cam.orthographicSize;
        if (createBounds)
        {
            CreateBounds(boundsOffset);
        }
        // camSize reads Camera.main, not _cam, so these half-extents match this camera only when
        // it is the main camera.
        size = camSize / 2;
        targetSize = _cam.orthographicSize;
        targetOffset = startOffset;
        lastOffset = targetOffset;
    }

    public bool focusedAndZoomed
    {
        get
        {
            return zoomed && focused;
        }
    }

    public bool active
    {
        get { return _active; }
        set
        {
            _active = value;
        }
    }

    /// <summary>
    /// Starts false, so until reset or a caller sets it, Move aims at lastTargetPos instead of the
    /// live target.
    /// </summary>
    public bool followTarget
    {
        get; set;
    }

    public bool enableDrag
    {
        get { return _enableDrag; }
        set { _enableDrag = value; }
    }

    public float followDamp
    {
        get { return _followDamp; }
        set { _followDamp = value; }
    }

    /// <summary>
    /// For a perspective camera this returns the z position, which Move then uses to scale the
    /// offset.
    /// </summary>
    public float cameraSize
    {
        get
        {
            return _cam.orthographic ? _cam.orthographicSize : _cam.transform.position.z;
        }
    }

    public Vector2 offset
    {
        get { return _offset; }
        set { _offset = value; }
    }

    public Transform camTransform
    {
        get { return _camTransform; }
    }

    /// <summary>
    /// Full view width and height in world units. For example, orthographicSize 5 and aspect 16/9
    /// give about 17.78 by 10.
    /// </summary>
    public static Vector2 camSize
    {
        get
        {
            var cam = Camera.main;
            return new Vector2(cam.orthographicSize * 2 * cam.aspect, cam.orthographicSize * 2);
        }
    }

    public Camera cam
    {
        get { return _cam; }
    }

    /// <summary>
    /// The longer side of the view: the width when the aspect is above 1, otherwise the height.
    /// </summary>
    public static float view
    {
        get
        {
            var cam = Camera.main;
            return cam.aspect > 1 ? cam.orthographicSize * 2 * cam.aspect : cam.orthographicSize * 2;
        }
    }

    public static Vector2 CalculateSize(Camera cam)
    {
        return new Vector2(cam.orthographicSize * 2 * cam.aspect, cam.orthographicSize * 2);
    }

    /// <summary>
    /// Throws if Instance is still null.
    /// </summary>
    public static Vector3 position
    {
        get { return CameraMovement.Instance.camTransform.localPosition; }
    }

    public Rigidbody2D body
    {
        get { return _body; }
    }

    Vector2 startOffset;
    Vector3 startPos;
    float startSize;
    [SerializeField]
    bool loadOnAwake;
    Vector2 size;
    [SerializeField]
    Vector2 targetOffset;
    Vector2 lastOffset;
    float targetSize;

    public void reset()
    {
        enabled = true;
        followTarget = true;
        offset = startOffset;
        // This overwrites startPos itself, so every later reset also places the camera at y = -100
        // plus the offset.
        startPos.y = -100;
        transform.position = startPos + (Vector3)offset;
        targetSize = startSize;
        _cam.orthographicSize = startSize;
        active = true;
        size = camSize / 2;
        MeshRenderer[] _bgs = GetComponentsInChildren<MeshRenderer>();
        foreach (var bg in _bgs)
        {
            // Writing to sharedMaterial changes every renderer that uses the same material, not
            // just these children.
            bg.sharedMaterial.SetFloat("_HueShift", UnityEngine.Random.Range(0f, 360f));
            bg.sharedMaterial.SetTextureOffset(MAIN_TEXT, ColliderEditor.RandomVector2(5));
        }
    }

    /// <summary>
    /// Strict test against the cached half-extents around the camera's local position, so a point
    /// exactly on an edge counts as outside.
    /// </summary>
    public bool IsInside(Vector2 point)
    {
        Vector3 cp = _camTransform.localPosition;
        return point.x < cp.x + size.x && point.x > cp.x - size.x && point.y < cp.y + size.y && point.y > cp.y - size.y;
    }

    /// <summary>
    /// Treats scale as a half-size around the point and tests for overlap. With the camera at x 0,
    /// half-width 5, a point at x 6 and scale 2, 4 &lt; 5 holds, so it is visible.
    /// </summary>
    public bool IsVisible(Vector2 point, float scale)
    {
        Vector3 cp = _camTransform.localPosition;
        return point.x - scale < cp.x + size.x && point.x + scale > cp.x - size.x && point.y - scale < cp.y + size.y && point.y + scale > cp.y - size.y;
    }

    /// <summary>
    /// Same overlap test as above, but checked against a given camera position instead of the
    /// current one.
    /// </summary>
    public bool IsVisible(Vector3 point, Vector3 camPos, float scale)
    {
        return point.x - scale < camPos.x + size.x && point.x + scale > camPos.x - size.x && point.y - scale < camPos.y + size.y && point.y + scale > camPos.y - size.y;
    }

    public bool IsVisible(Vector2 point, Vector2 camPos, float scale)
    {
        return point.x - scale < camPos.x + size.x && point.x + scale > camPos.x - size.x && point.y - scale < camPos.y + size.y && point.y + scale > camPos.y - size.y;
    }

    public void SetDefaultOffset()
    {
        targetOffset = startOffset;
        lastOffset = targetOffset;
    }

    /// <summary>
    /// Passing true stores the current target and aims at (0,-2); passing false restores the stored
    /// offset. Two true calls in a row overwrite the stored offset with (0,-2).
    /// </summary>
    public void ShiftOffset(bool shift)
    {
        if (shift)
        {
            lastOffset = targetOffset;
            targetOffset = new Vector2(0, -2);
            return;
        }
        targetOffset = lastOffset;
    }

    /// <summary>
    /// Returns the half-extents, not the full size.
    /// </summary>
    public Vector2 GetSavedSize()
    {
        return size;
    }

    /// <summary>
    /// Only sets the goal, and FixedUpdate eases toward it while active is true.
    /// </summary>
    public void SetSize(float size)
    {
        targetSize = size;
    }

    /// <summary>
    /// Skips all work while active is false, including editor drag and scroll.
    /// </summary>
    void FixedUpdate()
    {
        if (!active) return;
        if (_cam)
        {
            if (_cam.orthographicSize != targetSize)
            {
                // Lerp by a fraction of 0.3 × dt (0.006 at dt 0.02) approaches the goal
                // exponentially, so exact equality is rarely reached and this branch keeps
                // running.
                _cam.orthographicSize = Mathf.Lerp(_cam.orthographicSize, targetSize, Time.unscaledDeltaTime * 0.3f);
                size = camSize / 2;
            }
            if (offset != targetOffset)
            {

                offset = Vector2.Lerp(offset, targetOffset, Time.unscaledDeltaTime * 1);
            }
        }
        // Accumulates unscaled time only when there is no target, because Move's branch resets it
        // each step.
        AccDeltaTime += Time.unscaledDeltaTime;
        if (target)
        {
            Move();
            AccDeltaTime = 0;
        }
        if (mode == CameraMode.EditorMode)
        {
            if (!enableDrag)
                return;
            tempPos = _camTransform.position;
            if (Input.GetMouseButton(2) && !dragging)
            {
                dragging = true;
                defCursor = Input.mousePosition;
                defPos = _camTransform.position;
            }
            if (dragging)
            {
                posX = defCursor.x - Input.mousePosition.x;
                posY = defCursor.y - Input.mousePosition.y;
                // Pixels are divided by 500 / -z, so at z = -10 a 100 pixel drag moves the camera
                // 2 units. A camera at z 0 does not move.
                tempPos.x = defPos.x + (posX / (500 / -_camTransform.position.z));
                tempPos.y = defPos.y + (posY / (500 / -_camTransform.position.z));
                _camTransform.position = tempPos;
            }
            if (!Input.GetMouseButton(2) && dragging)
            {
                dragging = false;
            }
            if (Input.GetAxis("Mouse ScrollWheel") != 0)
            {
                scroll = Input.GetAxis("Mouse ScrollWheel");
                if (!_cam.orthographic)
                {
                    Vector3 camPos = _camTransform.position;
                    // Steps z toward z + scroll × |z| by at most 10 × dt, so the step scales with
                    // distance.
                    camPos.z = Mathf.MoveTowards(camPos.z, camPos.z + scroll * Mathf.Abs(camPos.z), 10 * Time.unscaledDeltaTime);
                    _camTransform.position = camPos;
                }
                else
                {
                    float size = _cam.orthographicSize;
                    // Positive scroll shrinks the orthographic size, which zooms in. FixedUpdate
                    // then eases the size back toward targetSize.
                    size = Mathf.MoveTowards(size, size - scroll * cameraSize, 10 * Time.unscaledDeltaTime);
                    _cam.orthographicSize = size;
                }

            }
        }
    }

    public void StopFollow()
    {
        // Requires target to be set, because it reads target.position.
        lastTargetPos = target.position;
        followTarget = false;
    }

    /// <summary>
    /// Builds a closed rectangle the size of the view scaled by offset. With orthographicSize 5,
    /// offset 1 and aspect 2, the corners are at (±10, ±5).
    /// </summary>
    public void CreateBounds(float offset = 1)
    {
        float orthogonalSize = _cam.orthographicSize * offset;
        float X = orthogonalSize * _cam.aspect;
        bounds = new GameObject("bounds");
        var bc = bounds.AddComponent<EdgeCollider2D>();
        var body = bounds.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        // The first corner is repeated at the end so the edge loop is closed.
        bc.points = new Vector2[] { new Vector2(X, orthogonalSize), new Vector2(-X, orthogonalSize), new Vector2(-X, -orthogonalSize),
        new Vector2(X, -orthogonalSize), new Vector2(X, orthogonalSize)};
        // Parented at local zero, so the walls move with the camera.
        bounds.transform.SetParent(transform);
        bounds.transform.localPosition = Vector3.zero;
    }

    public void DestroyBounds()
    {
        // Only the latest bounds object is tracked, so earlier ones from repeated CreateBounds
        // calls remain.
        Destroy(bounds);
    }

    /// <summary>
    /// Scale is (orthographicSize + 1) / (100 - size). For example, 5 and 40 give 6/60 = 0.1. A
    /// size of 100 divides by zero.
    /// </summary>
    public static void SetSizeByCamera(Transform target, float size)
    {
        float fSize = 100 - size;
        target.localScale = new Vector2((Camera.main.orthographicSize + 1) / fSize, (Camera.main.orthographicSize + 1) / fSize);
    }

    public void SetOffset(float x, float y)
    {
        targetOffset = new Vector2(x, y);
    }

    /// <summary>
    /// The zoomingSpeed argument does not affect the move. active turns back on only when
    /// MovingToTarget reaches the target.
    /// </summary>
    public void FocusOnTarget(Transform target, float zoomingSpeed, float focusingSpeed, float offsetX = 0, float offsetY = 0, float damp = 0.001f)
    {
        active = false;
        StartCoroutine(MovingToTarget(target, offsetX, offsetY, focusingSpeed, damp));
    }

    public void FocusOnTarget(Transform target, CoroutineAction onZoom, float zoomingSpeed, float focusingSpeed, float offsetX = 0, float offsetY = 0, float damp = 0.001f)
    {
        active = false;
        StartCoroutine(MovingToTarget(target, offsetX, offsetY, focusingSpeed, damp));
    }

    /// <summary>
    /// Runs the Zooming coroutine. onZoom fires only if the zoom reaches depth without being
    /// stopped by a drag.
    /// </summary>
    public void Zoom(float depth, float damp, CoroutineAction onZoom)
    {
        StartCoroutine(Zooming(depth, onZoom, damp));
    }

    public void Zoom(float depth, float damp)
    {
        StartCoroutine(Zooming(depth, delegate { }, damp));
    }

    /// <summary>
    /// The position gets z 0, which MovingToPosition replaces each frame with the camera's current
    /// z.
    /// </summary>
    public void MoveToPosition(Vector2 pos, float speed)
    {
        StartCoroutine(MovingToPosition(pos, speed));
    }

    public void SetTarget(Rigidbody2D target, CameraFollowAxis axis)
    {
        this.target = target;
        mode = CameraMode.TargetMode;
        followAxis = axis;
    }

    /// <summary>
    /// SmoothDamp velocity for Move, kept between physics steps so the damping stays continuous.
    /// </summary>
    Vector3 v;

    /// <summary>
    /// Aims the camera body at the target plus an offset scaled by cameraSize, so offset acts as a
    /// fraction of the view. With orthographicSize 5 and offset.y 0.2, the goal is 1 unit above the
    /// target.
    /// </summary>
    void Move()
    {
        Vector2 pos = _body.position;
        Vector3 targetPosition;
        targetPosition = pos;
        Vector2 t = (followTarget) ? target.position : lastTargetPos;
        switch (followAxis)
        {
            case CameraFollowAxis.XY:
                {
                    targetPosition.x = t.x + cameraSize * offset.x;
                    targetPosition.y = t.y + cameraSize * offset.y;
                    break;
                }
            case CameraFollowAxis.X:
                {
                    targetPosition.x = t.x + cameraSize * offset.x;
                    break;
                }
            case CameraFollowAxis.Y:
                {
                    targetPosition.y = t.y + cameraSize * offset.y;
                    break;
                }
        }
        // Moving through the Rigidbody2D instead of the transform keeps the camera body, and any
        // bounds it carries, in the physics simulation.
        _body.MovePosition(Vector3.SmoothDamp(pos, targetPosition, ref v, followDamp));
    }

    public void Shift()
    {
        shifter = StartCoroutine(Shifter());
    }

    public void CancelShift()
    {
        // shifter is never cleared, so calling this again after the coroutine ends is a harmless
        // stop of a finished routine.
        if (shifter != null)
            StopCoroutine(shifter);
    }

    /// <summary>
    /// Slides the camera's local y down by 100 units, closing the gap by 3 × dt of the remainder
    /// each frame, and exits as soon as Game.paused is false.
    /// </summary>
    IEnumerator Shifter()
    {
        Vector3 targetPos = camTransform.localPosition + new Vector3(0, -100, 0);
        while (camTransform.localPosition.y != targetPos.y)
        {
            if (!Game.paused)
                yield break;
            camTransform.localPosition = Vector3.Lerp(camTransform.localPosition, targetPos, Time.unscaledDeltaTime * 3);
            yield return null;
        }
    }

    IEnumerator MovingToPosition(Vector3 target, float speed)
    {
        while (!_camTransform.IsCloseToPosition(target))
        {
            // Keeps the camera's own depth so that only x and y are damped. This uses the shared
            // vel field.
            target.z = _camTransform.position.z;
            _camTransform.position = Vector3.SmoothDamp(_camTransform.position, target, ref vel, speed);
            yield return null;
        }
    }

    /// <summary>
    /// Uses a local velocity so that concurrent zooms do not share damping state.
    /// </summary>
    IEnumerator Zooming(float depth, CoroutineAction onZoom, float damp)
    {
        float vel = 0;
        if (_cam.orthographic)
        {
            while (Mathf.Abs(_cam.orthographicSize - depth) > 0.001f)
            {
                // A drag cancels the zoom without calling onZoom or setting zoomed.
                if (dragging)
                    yield break;
                _cam.orthographicSize = Mathf.SmoothDamp(_cam.orthographicSize, depth, ref vel, damp);
                yield return null;
            }
        }
        else
        {
            while (Mathf.Abs(_camTransform.position.z - depth) > 0.001f)
            {
                if (dragging)
                    yield break;
                Vector3 pos = _camTransform.position;
                pos.z = Mathf.SmoothDamp(_camTransform.position.z, depth, ref vel, damp);
                _camTransform.position = pos;
                yield return null;
            }
        }
        onZoom();
        zoomed = true;
    }

    /// <summary>
    /// The offsets are subtracted from the target position, so a positive offsetX places the camera
    /// to the target's left.
    /// </summary>
    IEnumerator MovingToTarget(Transform target, float offsetX, float offsetY, float speed, float damp = 0.001f)
    {
        Vector3 targetPos = target.position;
        targetPos.x -= offsetX;
        targetPos.y -= offsetY;
        Vector3 v = Vector3.zero;

        // Distance is measured in 2D only, and the loop ends within 0.1 units. If a drag stops the
        // loop, active stays false.
        while (Vector2.Distance(targetPos, _camTransform.position) > 0.1f)
        {
            if (dragging)
                yield break;
            targetPos.z = _camTransform.position.z;
            _camTransform.position = Vector3.SmoothDamp(_camTransform.position, targetPos, ref v, damp);
            yield return null;
        }
        active = true;
        focused = true;
    }

    float AccDeltaTime = 0;


    /// <summary>
    /// Drives a colour that drifts between random entries of colors, re-targeting every timeMin to
    /// timeMax seconds.
    /// </summary>
    [Serializable]
    class NebulaColor
    {
        [SerializeField]
        public string name;

        [SerializeField]
        public float timeMin, timeMax;

        [SerializeField]
        public Color[] colors;

        Color from;
        Color to;
        Color current;
        /// <summary>
        /// Must run before Lerp so that time is nonzero. The a chosen here does not change the
        /// first target colour.
        /// </summary>
        public void Init()
        {
            from = colors.Random();
            to = colors.Random();
            current = from;
            time = UnityEngine.Random.Range(timeMin, timeMax);
            a = UnityEngine.Random.Range(-1f, 1f);
        }

        float t;
        float time;

        float a = 1;
        /// <summary>
        /// Call once per physics step, because it advances by fixedDeltaTime. With time 4, a
        /// hundred 0.02 second steps reach the halfway colour.
        /// </summary>
        public Color Lerp()
        {
            t += Time.fixedDeltaTime;
            current = Color.Lerp(from, to, t / time);
            // On arrival the current colour becomes the new start, and the next target gets a
            // random alpha in [-1, 1], so alpha can go negative.
            if(t >= time)
            {
                t = 0;
                to = colors.Random();
                from = current;
                a= UnityEngine.Random.Range(-1f, 1f);
                to.a = a;
                time = UnityEngine.Random.Range(timeMin, timeMax);
            }
            return current;
        }

        /// <summary>
        /// Returns the current colour's alpha, which can range from -1 to 1.
        /// </summary>
        public float Range()
        {
            return current.a;
        }
    }
}

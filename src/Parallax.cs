/*
 * Builds tiled background layers that hang off the main camera, drift against a tracked motion and
 * wrap around so the tiling never runs out, and cycles their colors. Start turns each inspector
 * LayerSetter into a Layer subclass chosen by its type, keeping the two arrays index-paired. Every
 * LateUpdate first copies each setter into its layer and then lets the layer move. A
 * once-per-second repeating call nudges each layer's hue and saturation, while ShiftColors runs a
 * coroutine that pushes all layers along a velocity and back. Color state lives in the setters,
 * which the layers hold by reference and write to.
 */
using System;
using System.Collections;
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public Parallax.LayerSetter[] layerSetters;
    public Transform target;
    public float damp;
    private Parallax.Layer[] layers;

    private void Start()
    {
        // Gyro layers and useGyroOffset read Input.gyro.rotationRate, so the gyroscope is switched
        // on before any layer is built.
        Input.gyro.enabled = true;
        this.layers = new Parallax.Layer[this.layerSetters.Length];
        int index = 0;
        while (index < this.layers.Length)
        {
            Parallax.LayerSetter setter = this.layerSetters[index];
            // Camera layers follow the camera's own local position, Target layers a given
            // transform, Linear layers a constant direction and Gyro layers the device rotation
            // rate.
            switch (setter.type)
            {
                case Parallax.ParallaxType.Camera:
                    this.layers[index] = new Parallax.Layer(setter);
                    break;

                case Parallax.ParallaxType.Target:
                    this.layers[index] = new Parallax.TargetLayer(setter);
                    break;

                case Parallax.ParallaxType.Linear:
                    this.layers[index] = new Parallax.LinearLayer(setter);
                    break;

                case Parallax.ParallaxType.Gyro:
                    this.layers[index] = new Parallax.GyroLayer(setter);
                    break;
            }
            index++;
        }
        // Cancels any invokes already pending on this component so only one color timer runs;
        // UpdateColor first fires after one second, then every second.
        base.CancelInvoke();
        base.InvokeRepeating("UpdateColor", 1f, 1f);
    }

    /// <summary>
    /// Writes to the setters rather than the layers because LateUpdate copies every setter into its
    /// layer each frame, which would overwrite a value set directly on a layer.
    /// </summary>
    public void SetGyroDamp(float damp)
    {
        for (int i = 0; i < this.layerSetters.Length; i++)
        {
            this.layerSetters[i].gyroDamp = damp;
        }
    }

    /// <summary>
    /// Lets each layer take its target's current position as the new baseline, so a jump of the
    /// target is not replayed as a large parallax move on the next frame.
    /// </summary>
    public void TeleportTarget()
    {
        for (int i = 0; i < this.layers.Length; i++)
        {
            this.layers[i].TeleportTarget();
        }
    }

    public void ShiftColors(Vector3 velocity, float colorSpeed, float duration)
    {
        base.StartCoroutine(this.Shifter(velocity, duration, colorSpeed));
    }

    /// <summary>
    /// Runs on unscaled time, so it still animates when Time.timeScale is zero or slowed. The
    /// duration is split into two halves: the shift velocity ramps from zero up to vel, then back
    /// down to zero; duration 2 gives one second each way. Each frame every layer moves by the
    /// current velocity and advances its hue and saturation by colorSpeed.
    /// </summary>
    private IEnumerator Shifter(Vector3 vel, float duration, float colorSpeed)
    {
        float t = 0f;
        duration /= 2f;
        Vector3 origin = Vector3.zero;
        while (t < duration)
        {
            t += Time.unscaledDeltaTime;
            for (int i = 0; i < this.layers.Length; i++)
            {
                // Vector3.Lerp clamps its factor to 0..1, so the last frame, where t may pass
                // duration, uses exactly vel.
                this.layers[i].Shift(Vector3.Lerp(origin, vel, t / duration), colorSpeed);
            }
            yield return null;
        }
        t = 0f;
        while (t < duration)
        {
            t += Time.unscaledDeltaTime;
            for (int i = 0; i < this.layers.Length; i++)
            {
                this.layers[i].Shift(Vector3.Lerp(vel, origin, t / duration), colorSpeed);
            }
            yield return null;
        }
        yield return null;
    }

    public void RandomizeColor()
    {
        for (int i = 0; i < this.layers.Length; i++)
        {
            this.layers[i].RandomizeColor();
        }
    }

    /// <summary>
    /// Setters are copied in before each move so inspector edits and SetGyroDamp take effect on the
    /// very next frame; layers[i] is paired with layerSetters[i] as built in Start.
    /// </summary>
    private void LateUpdate()
    {
        for (int i = 0; i < this.layers.Length; i++)
        {
            this.layers[i].UpdateValues(this.layerSetters[i]);
            this.layers[i].Update();
        }
    }

    private void UpdateColor()
    {
        for (int i = 0; i < this.layers.Length; i++)
        {
            this.layers[i].MoveHue();
        }
    }

    /// <summary>
    /// orthographicSize is half the visible height, so size 5 at aspect 1.6 gives a view of 16 by
    /// 10 world units.
    /// </summary>
    public static Vector2 CalculateCamSize(Camera cam)
    {
        return new Vector2(cam.orthographicSize * 2f * cam.aspect, cam.orthographicSize * 2f);
    }

    /// <summary>
    /// Inspector settings for one layer. The layer keeps a reference to this object and writes its
    /// hue and saturation changes straight into it, so the setter also holds the live color state.
    /// </summary>
    [Serializable]
    public class LayerSetter
    {
        public GameObject quadPrefab;
        /// <summary>
        /// Divided by the camera's orthographic size to give the SmoothDamp time in Move, so a
        /// larger value makes the layer follow more slowly.
        /// </summary>
        public float speed;
        /// <summary>
        /// Local z of the layer under the camera; Move reapplies it every frame.
        /// </summary>
        public float depth;
        public Parallax.ParallaxType type;
        public bool smooth;
        public Vector2 direction;
        public Transform target;
        /// <summary>
        /// Constant extra step added to every Move target; replaced during each Move by the scaled
        /// gyro rotation rate when useGyroOffset is set.
        /// </summary>
        public Vector2 offset;
        public bool useGyroOffset;
        /// <summary>
        /// Kept in 1..360 by RandomizeColor and by MoveHue, which wraps it back to 1.
        /// </summary>
        public float hue;
        public float saturation;
        public Color baseColor;
        /// <summary>
        /// Range that RandomizeColor picks from and that MoveHue bounces saturation between.
        /// </summary>
        public float minSaturation;
        public float maxSaturation;
        public string name = "layer";
        [Range(0f, 0.1f)]
        public float smoothDamp = 0.1f;
        public float gyroDamp = 0.1f;
        /// <summary>
        /// Multiplies the tile size in Resize and the wrap bounds in CheckIfOutOfBounds.
        /// </summary>
        public float scale = 1f;
        public float colorSpeed = 1f;
    }

    /// <summary>
    /// A child object of the camera holding four tiles of the prefab in a 2 by 2 grid. It moves
    /// opposite to changes of targetPosition, which for this class is the camera's local position,
    /// resizes the tiles when the orthographic size changes and wraps its position by exactly one
    /// tile.
    /// </summary>
    [Serializable]
    private class Layer
    {
        /// <summary>
        /// The prefab's shared material, so a color write recolors all four tiles at once, along
        /// with any other layer built from the same prefab.
        /// </summary>
        public Material material;
        protected Vector3 offset;
        protected Transform transform;
        protected float prevSize;
        protected Camera cam;
        protected bool smooth;
        private Transform camTransform;
        protected Transform p0;
        protected Transform p1;
        protected Transform p2;
        protected Transform p3;
        protected bool isPortrait;
        protected Vector3 prevTargetPos;
        protected Vector3 currentTargetPos;
        protected float depth;
        protected bool useGyroOffset;
        private bool fade;
        private Vector3 dampVelocity;
        private Parallax.LayerSetter setter;
        private Vector3 smoothVelocity;
        protected float speed = 5f;
        protected float smoothDamp = 0.1f;
        protected float gyroDamp = 0.1f;
        protected float scale = 1f;
        private float colorSpeed = 1f;

        /// <summary>
        /// Builds a layer from explicit arguments; unlike the setter constructor it does not copy
        /// setter values, record the starting target position, move or pick a color.
        /// </summary>
        public Layer(string name, Camera cam, float zDepth, bool smooth, GameObject quadPrefab)
        {
            this.cam = cam;
            this.smooth = smooth;
            this.transform = new GameObject(name).transform;
            this.transform.SetParent(cam.transform);
            this.transform.localPosition = new Vector3(0f, 0f, zDepth);
            this.camTransform = cam.transform;
            Transform[] planes = this.GeneratePlanes(quadPrefab);
            this.material = quadPrefab.GetComponent<Renderer>().sharedMaterial;
            this.p0 = planes[0];
            this.p1 = planes[1];
            this.p2 = planes[2];
            this.p3 = planes[3];
            this.prevSize = cam.orthographicSize;
            this.Resize();
        }

        public Layer(Parallax.LayerSetter setter)
        {
            this.cam = Camera.main;
            // Values are copied first because Resize and MoveIfNeeded below read scale, depth and
            // the other settings.
            this.UpdateValues(setter);
            this.transform = new GameObject(setter.name).transform;
            this.transform.SetParent(this.cam.transform);
            this.transform.localPosition = new Vector3(0f, 0f, setter.depth);
            this.camTransform = this.cam.transform;
            Transform[] planes = this.GeneratePlanes(setter.quadPrefab);
            this.material = setter.quadPrefab.GetComponent<Renderer>().sharedMaterial;
            this.p0 = planes[0];
            this.p1 = planes[1];
            this.p2 = planes[2];
            this.p3 = planes[3];
            this.prevSize = this.cam.orthographicSize;
            // The baseline is taken before MoveIfNeeded so the first call sees no target motion.
            // For TargetLayer the target field is still unset here, so the override returns zero
            // and the subclass constructor takes the baseline again.
            this.prevTargetPos = this.targetPosition;
            this.Resize();
            this.MoveIfNeeded();
            this.RandomizeColor();
        }

        /// <summary>
        /// Position whose change drives the layer; subclasses override it, and it is called from
        /// the base constructor before subclass fields are assigned.
        /// </summary>
        protected virtual Vector3 targetPosition
        {
            get
            {
                return this.camTransform.localPosition;
            }
        }

        /// <summary>
        /// Called every LateUpdate, so a value set through SetSpeed or SetSmoothDamp lasts only
        /// until the next call.
        /// </summary>
        public virtual void UpdateValues(Parallax.LayerSetter setter)
        {
            this.smooth = setter.smooth;
            this.smoothDamp = setter.smoothDamp;
            this.speed = setter.speed;
            this.depth = setter.depth;
            this.offset = setter.offset;
            this.useGyroOffset = setter.useGyroOffset;
            this.gyroDamp = setter.gyroDamp;
            this.scale = setter.scale;
            this.colorSpeed = setter.colorSpeed;
            this.setter = setter;
        }

        public void TransformHueSaturation()
        {
            // Alpha is taken from the current material so color changes never alter transparency.
            Color color = InterfaceData.TransformHSV(this.setter.baseColor, this.setter.hue, this.setter.saturation, 1f);
            color.a = this.material.color.a;
            this.material.color = color;
        }

        /// <summary>
        /// Used by Parallax.Shifter: the velocity is added to the layer's move target and the hue
        /// steps by the given colorSpeed instead of the setter's rate.
        /// </summary>
        public void Shift(Vector3 velocity, float colorSpeed)
        {
            this.Move(velocity);
            this.MoveHue(colorSpeed);
        }

        public void RandomizeColor()
        {
            // Random.Range with floats includes both ends, so hue lands in 1..360 and saturation
            // in minSaturation..maxSaturation.
            this.setter.hue = UnityEngine.Random.Range(1f, 360f);
            this.setter.saturation = UnityEngine.Random.Range(this.setter.minSaturation, this.setter.maxSaturation);
            this.TransformHueSaturation();
        }

        public void MoveHue()
        {
            this.MoveHue(this.colorSpeed);
        }

        /// <summary>
        /// Hue rises by velocity each call while saturation ping-pongs: it rises until it reaches
        /// maxSaturation, then falls until minSaturation, and the same velocity sets both step
        /// sizes. Hue at or over 360 restarts at 1, so 359.5 plus 1 becomes 1 rather than 360.5.
        /// </summary>
        public void MoveHue(float velocity)
        {
            this.setter.hue += velocity;
            this.setter.saturation = this.fade ? this.setter.saturation - velocity : this.setter.saturation + velocity;
            if (this.setter.saturation >= this.setter.maxSaturation)
            {
                this.fade = true;
            }
            if (this.setter.saturation <= this.setter.minSaturation)
            {
                this.fade = false;
            }
            if (this.setter.hue >= 360f)
            {
                this.setter.hue = 1f;
            }
            this.TransformHueSaturation();
        }

        public void SetSpeed(float speed)
        {
            this.speed = speed;
        }

        public void SetSmoothDamp(float smoothDamp)
        {
            this.smoothDamp = smoothDamp;
        }

        /// <summary>
        /// Each copy is activated because the prefab is deactivated afterwards, and copies made
        /// from it for later layers would otherwise start inactive.
        /// </summary>
        private Transform[] GeneratePlanes(GameObject prefab)
        {
            Transform[] planes = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                Transform plane = UnityEngine.Object.Instantiate<GameObject>(prefab).transform;
                plane.gameObject.SetActive(true);
                plane.SetParent(this.transform);
                planes[i] = plane;
            }
            prefab.SetActive(false);
            return planes;
        }

        /// <summary>
        /// Moves by previous minus current position, against the target's motion: a target step of
        /// +1 in x pushes the layer toward -1. With useGyroOffset the move runs every frame even
        /// without target motion. A size change alone is handled here by Resize; when the layer
        /// does move, Move handles the resize itself.
        /// </summary>
        protected void MoveIfNeeded()
        {
            this.currentTargetPos = this.targetPosition;
            if (this.currentTargetPos != this.prevTargetPos || this.useGyroOffset)
            {
                Vector3 delta = this.prevTargetPos - this.currentTargetPos;
                this.prevTargetPos = this.currentTargetPos;
                this.Move(delta);
            }
            else if (this.prevSize != this.cam.orthographicSize)
            {
                this.Resize();
            }
        }

        /// <summary>
        /// Eases the layer toward position plus velocity plus offset with SmoothDamp over speed
        /// divided by orthographic size seconds on unscaled time, capped at 1000 units per second,
        /// then resizes if the zoom changed, wraps the result and pins z to depth.
        /// </summary>
        protected void Move(Vector3 velocity)
        {
            float size = this.cam.orthographicSize;
            float aspect = this.cam.aspect;
            Vector3 position = this.transform.localPosition;
            this.isPortrait = aspect < 1f;
            if (this.useGyroOffset)
            {
                Vector3 rotation = Input.gyro.rotationRate;
                // The gyro rotation rate replaces the setter offset for this move, with x and y
                // swapped and the new y negated, scaled by gyroDamp.
                this.offset = new Vector3(rotation.y, -rotation.x, rotation.z) * this.gyroDamp;
            }
            Vector3 newPosition = Vector3.SmoothDamp(position, position + velocity + this.offset, ref this.smoothVelocity, this.speed / size, 1000f, Time.unscaledDeltaTime);
            // Points opposite to the motion, so a negative component means the layer moved in the
            // positive direction; CheckIfOutOfBounds reads it that way.
            Vector3 direction = position - newPosition;
            // Tile side matches the longer screen side: full height in portrait, full width in
            // landscape, so size 5 at aspect 1.6 gives 16.
            float realSize = this.isPortrait ? size * 2f : size * aspect * 2f;
            if (this.prevSize != size)
            {
                this.Resize(size, realSize, ref newPosition);
            }
            this.CheckIfOutOfBounds(direction, size, aspect, ref newPosition);
            newPosition.z = this.depth;
            this.transform.localPosition = newPosition;
        }

        public virtual void Update()
        {
            this.MoveIfNeeded();
        }

        public void TeleportTarget()
        {
            this.prevTargetPos = this.targetPosition;
        }

        /// <summary>
        /// Sets all four tiles to the given side times scale and lays them out as a 2 by 2 grid
        /// around the layer origin. The position is scaled by size divided by prevSize to follow
        /// the zoom: going from size 5 to 10 turns x 1 into 2. On the first call the sizes match
        /// and the position is unchanged.
        /// </summary>
        protected void Resize(float size, float realSize, ref Vector3 pos)
        {
            float ratio = this.prevSize / size;
            this.prevSize = size;
            realSize *= this.scale;
            Vector3 planeScale = new Vector3(realSize, realSize);
            this.p0.localScale = planeScale;
            this.p1.localScale = planeScale;
            this.p2.localScale = planeScale;
            this.p3.localScale = planeScale;
            float half = realSize / 2f;
            this.p0.localPosition = new Vector2(-half, half);
            this.p1.localPosition = new Vector2(half, half);
            this.p2.localPosition = new Vector2(-half, -half);
            this.p3.localPosition = new Vector2(half, -half);
            pos = pos / ratio;
        }

        protected void Resize()
        {
            float size = this.cam.orthographicSize;
            this.isPortrait = this.cam.aspect < 1f;
            float realSize = this.isPortrait ? size * 2f : size * this.cam.aspect * 2f;
            Vector3 position = this.transform.localPosition;
            this.Resize(size, realSize, ref position);
            this.transform.localPosition = position;
        }

        /// <summary>
        /// Wraps the position when it passes a bound, moving it by exactly one tile side so the 2
        /// by 2 pattern looks the same. A bound on the positive side only triggers while moving
        /// that way; the negative bound triggers regardless of direction.
        /// </summary>
        protected void CheckIfOutOfBounds(Vector3 dir, float size, float aspect, ref Vector3 pos)
        {
            size *= this.scale;
            if (this.isPortrait)
            {
                // Portrait example: size 5, scale 1 and aspect 0.5 give excess 2.5, so x at 7.5
                // jumps to -2.5, a shift of 10, the tile side.
                float excess = (1f - aspect) * size;
                if (dir.x < 0f && pos.x >= excess + size)
                {
                    pos.x = -(size - excess);
                }
                else if (pos.x <= -(excess + size))
                {
                    pos.x = size - excess;
                }
                if (dir.y < 0f && pos.y >= size)
                {
                    pos.y = -size;
                }
                else if (pos.y <= -size)
                {
                    pos.y = size;
                }
            }
            else
            {
                // Landscape example: size 5, scale 1 and aspect 1.6 give halfWidth 8 and limit 11;
                // y at 11 jumps to -5 and x at 8 to -8, each a shift of 16, the tile side.
                float halfWidth = aspect * size;
                float limit = halfWidth * 2f - size;
                if (dir.y < 0f && pos.y >= limit)
                {
                    pos.y = -size;
                }
                else if (pos.y <= -limit)
                {
                    pos.y = size;
                }
                if (dir.x < 0f && pos.x >= halfWidth)
                {
                    pos.x = -halfWidth;
                }
                else if (pos.x <= -halfWidth)
                {
                    pos.x = halfWidth;
                }
            }
        }
    }

    /// <summary>
    /// Drifts by a constant direction every frame, ignoring any target; it calls Move directly, so
    /// a zoom change is handled inside Move.
    /// </summary>
    private class LinearLayer : Parallax.Layer
    {
        private Vector3 direction;

        public LinearLayer(string name, Camera cam, float zDepth, bool smooth, GameObject quadPrefab) : base(name, cam, zDepth, smooth, quadPrefab)
        {
        }

        public LinearLayer(Parallax.LayerSetter setter) : base(setter)
        {
        }

        public void SetDirection(Vector3 dir)
        {
            this.direction = dir;
        }

        public override void Update()
        {
            this.Move(this.direction);
        }

        public override void UpdateValues(Parallax.LayerSetter setter)
        {
            base.UpdateValues(setter);
            this.direction = setter.direction;
        }
    }

    /// <summary>
    /// Follows a transform's world position and moves against its motion.
    /// </summary>
    private class TargetLayer : Parallax.Layer
    {
        private Transform target;

        public TargetLayer(string name, Camera cam, float zDepth, Transform target, bool smooth, GameObject quadPrefab) : base(name, cam, zDepth, smooth, quadPrefab)
        {
            this.target = target;
            this.prevTargetPos = this.targetPosition;
        }

        public TargetLayer(Parallax.LayerSetter setter) : base(setter)
        {
            this.target = setter.target;
            // Retaken here because the base constructor ran before target was assigned and
            // recorded zero.
            this.prevTargetPos = this.targetPosition;
        }

        protected override Vector3 targetPosition
        {
            get
            {
                // A missing or destroyed target reads as the origin.
                return this.target ? this.target.position : Vector3.zero;
            }
        }

        /// <summary>
        /// The baseline is not updated here, so the next frame moves by the jump between the old
        /// and new target unless TeleportTarget is called.
        /// </summary>
        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }

    /// <summary>
    /// Moves against the device's rotation rate instead of a position.
    /// </summary>
    private class GyroLayer : Parallax.Layer
    {
        private Vector3 currentRotation;

        public GyroLayer(string name, Camera cam, float zDepth, bool smooth, GameObject quadPrefab) : base(name, cam, zDepth, smooth, quadPrefab)
        {
        }

        public GyroLayer(Parallax.LayerSetter setter) : base(setter)
        {
        }

        protected override Vector3 targetPosition
        {
            get
            {
                // Resetting the baseline to zero inside the getter makes the delta in MoveIfNeeded
                // equal to minus the current rate every frame: a rate of 0.2 in y and 0.1 in x
                // moves the layer toward (-0.2, -0.1), rather than by the change between two
                // readings.
                this.prevTargetPos = Vector3.zero;
                Vector3 rotation = Input.gyro.rotationRate;
                return new Vector3(rotation.y, rotation.x);
            }
        }
    }

    /// <summary>
    /// Chooses the Layer subclass that Start builds; values are serialized by number.
    /// </summary>
    public enum ParallaxType
    {
        Camera = 0,
        Target = 1,
        Linear = 2,
        Gyro = 3
    }
}

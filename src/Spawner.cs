/*
 * Lays out points along chains of arcs and straight lines and writes them into a preallocated list
 * of positions. Each SpawnLine or SpawnCircle call builds a Shape whose Init writes its points
 * starting at the index held in count, and the caller then advances count by the shape's
 * realCount. The last shape is kept in prevShape, so the next one starts where it ended; Reset and
 * BreakChain clear it. Static helpers fill one shared sequence of sizes and types for SpawnGroup
 * to follow.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Random = UnityEngine.Random;

public class Spawner
{
    Shape prevShape;
    Circle reusableCircle;
    Line reusableLine;
    /// <summary>
    /// Shared by both static methods and returned as is, so each call overwrites the sequence an
    /// earlier call handed out.
    /// </summary>
    static ReusableSpawnSequence randomSequence = new ReusableSpawnSequence(10);
    public static SpawnSequence RandomSequence(int minCount, int maxCount, float minSize, float maxSize, float lineVSCircleRate)
    {
        // The int overload of Random.Range excludes its maximum, so count runs from minCount to
        // maxCount - 1.
        int count = Random.Range(minCount, maxCount);
        randomSequence.SetLenght(count);
        for (int i = 0; i < count; i++)
        {
            var prev = randomSequence.variants.PreviousItem(i);
            // An entry becomes a line only when the chance passes and prev is non-null with a type
            // other than Line, so two lines never come one after another.
            bool isLine = InterfaceData.Chance(lineVSCircleRate) && prev != null && prev.type != SpawnVariant.Type.Line;
            randomSequence[i].SetUp(Random.Range(minSize, maxSize), isLine ? SpawnVariant.Type.Line : SpawnVariant.Type.Circle);
        }
        return randomSequence;
    }
    public static SpawnSequence GetSimmetricSequence(int count, float size)
    {
        randomSequence.SetLenght(count);
        for (int i = 0; i < count; i++)
        {
            randomSequence[i].SetUp(size, SpawnVariant.Type.Circle);
        }
        return randomSequence;
    }
    public Vector3 GetPosition(int index)
    {
        return positionPool[index];
    }

    float radius;

    /// <summary>
    /// Init multiplies this by radius to get the points on a full circle: density 36 gives 10, and
    /// radius 2 then gives reducedCount 20.
    /// </summary>
    float sharedSize { get { return 360f / density; } }
    float density;
    public float Density { set { density = value; } get { return density; } }
    List<Vector2> positionPool;
    public Spawner(float radius, float count, int capacity)
    {
        this.radius = radius;
        density = count;
        // Filled with zero vectors up to capacity, because shapes write by index and clamp their
        // point count to the slots left.
        positionPool = new List<Vector2>(capacity);
        for (int i = 0; i < capacity; i++)
        {
            positionPool.Add(Vector2.zero);
        }
        reusableCircle = new Circle();
        reusableLine = new Line();
    }
    public void SetRadius(float radius)
    {
        this.radius = radius;
    }
    public void SpawnGroup(Vector2 pos, float euler, SpawnVariant[] variants, ref int count)
    {
        // A short lead line of size 0.1 opens the group; prevShape isn't cleared here, so the
        // group continues from the last shape unless Reset or BreakChain was called.
        SpawnLine(pos, 0.1f, ref count, euler);
        for (int i = 0; i < variants.Length; i++)
        {
            var v = variants[i];
            if (v.type == SpawnVariant.Type.Line)
            {
                SpawnLine(pos, v.size, ref count, euler);
            }
            else
            {
                SpawnCircle(pos, v.size, ref count, euler);
            }
        }
    }
    public void SpawnGroup(Vector2 pos, float euler, SpawnSequence sequence, ref int count)
    {
        SpawnLine(pos, 0.1f, ref count, euler);
        for (int i = 0; i < sequence.Length; i++)
        {
            var v = sequence[i];
            if (v.type == SpawnVariant.Type.Line)
            {
                SpawnLine(pos, v.size, ref count, euler);
            }
            else
            {
                SpawnCircle(pos, v.size, ref count, euler);
            }
        }
    }
    public void SpawnCircle(Vector3 pos, float size, ref int count, float offset = 0)
    {
        reusableCircle = new Circle
        {
            count = sharedSize,
            size = size,
            radius = radius,
            offset = offset,
            startPoint = pos
        };
        reusableCircle.Init(ref positionPool, count, prevShape);

        count += reusableCircle.realCount;
        prevShape = reusableCircle;
    }

    public void SpawnLine(Vector2 pos, float size, ref int count, float offset = 0)
    {
        // The lineAngle and offset set here only take effect when there is no previous shape; a
        // chained line takes its direction from prev.
        reusableLine = new Line
        {
            count = sharedSize,
            radius = radius,
            size = size,
            startPoint = pos,
            lineAngle = offset,
            offset = 90 - offset
        };
        reusableLine.Init(ref positionPool, count, prevShape);

        count += reusableLine.realCount;
        prevShape = null;
        prevShape = reusableLine;
    }

    public void SpawnGroup(Vector3 startPos, int groupCount, int circle_VS_lineRate, float minSize, float maxSize, float offset, ref int count)
    {
        // Clears the chain so the 0.5 lead line starts from startPos and offset; each loop turn
        // then adds two circles of the same random size.
        prevShape = null;
        SpawnLine(startPos, 0.5f, ref count, offset);
        while (groupCount > 0)
        {
            groupCount--;
            var size = Random.Range(minSize, maxSize);
            SpawnCircle(startPos, size, ref count);
            SpawnCircle(startPos, size, ref count);
        }
    }
    public void Reset()
    {
        prevShape = null;
    }
    public void BreakChain()
    {
        prevShape = null;
    }
    [Serializable]
    public class Shape
    {
        public float count;
        public float size;
        public float radius;
        public bool clockWise;
        public float angle;
        public float step;
        public Vector3 axis;
        public Vector3 startPoint;
        public float offset;
        /// <summary>
        /// Set by Circle.Init (0 when clockWise, else 180 - angle) and read by the next shape to
        /// find where this arc ended.
        /// </summary>
        public float extra;
        public float stepSize;
        public int realCount;
        public float reducedCount;
        public virtual void Reset()
        {
            count = 0;
            size = 0;
            radius = 0;
            clockWise = false;
            angle = 0;
            step = 0;
            axis = Vector3.zero;
            startPoint = Vector3.zero;
            offset = 0;
            extra = 0;
            stepSize = 0;
            realCount = 0;
            reducedCount = 0;
        }
        public virtual void Init(ref List<Vector2> list, int startCount, Shape prev = null, bool customStartPoint = false)
        {
            // Example: count 10 and radius 2 give reducedCount 20; size 0.5 then gives 10 points,
            // clamped to at least 1 and to the slots left after startCount.
            reducedCount = (count * radius);
            realCount = Mathf.RoundToInt(size * reducedCount);
            realCount = Mathf.Clamp(realCount, 1, list.Count - startCount);
        }

        public virtual void Update()
        {

        }
    }
    [Serializable]
    public class Circle : Shape
    {
        public override void Init(ref List<Vector2> list, int startCount, Shape prev = null, bool customStartPoint = false)
        {
            base.Init(ref list, startCount, prev);

            // Degrees per point so a full circle holds reducedCount points: 20 gives 18 degrees.
            // stepSize is the chord between neighbours, about 0.63 for radius 2, and angle is the
            // arc covered, so 10 points span 180 degrees.
            step = 360f / reducedCount;
            stepSize = radius * Mathf.Sin((step / 2) * Mathf.Deg2Rad) * 2;

            angle = realCount * step;

            if (prev != null)
            {

                var circle = prev as Circle;
                var line = prev as Line;
                offset = prev.offset;
                // Each circle turns opposite to the shape before it, so chained arcs alternate
                // their winding.
                clockWise = !prev.clockWise;


                if (circle != null)
                {

                    if (!clockWise)
                    {
                        offset = angle - circle.angle + circle.offset;
                    }

                    if (!customStartPoint)
                    {
                        // Places this center radius + circle.radius away from the previous center,
                        // in the direction where that arc ended, so the two circles touch.
                        startPoint = circle.startPoint - Quaternion.AngleAxis(-circle.offset - (180 - circle.angle) + circle.extra, Vector3.forward) *
                                            (Vector3.left * (radius + circle.radius));
                    }
                }
                else if (line != null)
                {
                    if (!customStartPoint)
                    {
                        // The line ends at its start plus realCount steps along its axis; the
                        // center is then moved one radius sideways, to the side chosen by the
                        // line's winding.
                        startPoint = line.startPoint + line.axis * line.realCount * line.step;
                        if (prev.clockWise)
                            startPoint = startPoint - ColliderEditor.Perpendicular(prev.axis) * radius;
                        else
                            startPoint = startPoint + ColliderEditor.Perpendicular(prev.axis) * radius;
                    }
                    if (!clockWise)
                    {
                        offset = angle - line.angle + prev.offset;
                    }
                }
            }

            Vector3 direction = clockWise ? Vector3.left : Vector3.right;
            extra = clockWise ? 0 : (180 - angle);
            for (int i = 0; i < realCount; i++)
            {
                // The half step centres each point in its slot; with 18-degree steps the first
                // point sits at 9 degrees minus offset.
                var quat = Quaternion.AngleAxis(step * i - offset + step / 2, Vector3.forward);
                Vector3 pos = startPoint + quat * direction * radius;
                list[i + startCount] = pos;
            }
            axis = Quaternion.AngleAxis(offset, Vector3.forward) * Vector3.left;
        }
    }
    [Serializable]
    public class Line : Shape
    {
        public float lineAngle;
        public override void Reset()
        {
            base.Reset();
            lineAngle = 0;
        }
        public override void Init(ref List<Vector2> list, int startCount, Shape prev = null, bool customStartPoint = false)
        {
            base.Init(ref list, startCount, prev);

            // Spacing equals a circle's chord for the same radius and count, so points stay evenly
            // spaced when a line follows an arc; radius 2 with reducedCount 20 gives about 0.63.
            step = radius * Mathf.Sin((360 / reducedCount / 2) * (Mathf.Deg2Rad)) * 2;

            angle = lineAngle;
            if (prev != null)
            {
                var circle = prev as Circle;
                var line = prev as Line;
                offset = prev.offset;
                if (!customStartPoint)
                {
                    angle = prev.angle;
                }
                if (circle != null)
                {
                    clockWise = prev.clockWise;
                    if (!customStartPoint)
                    {
                        // Aims the line along the tangent where the previous arc ended; a
                        // clockwise circle reverses it by 180 degrees.
                        lineAngle = -circle.offset - (90 - circle.angle) + circle.extra;
                    }
                    angle = circle.angle;
                    if (circle.clockWise)
                    {
                        lineAngle -= 180;
                    }
                    if (!customStartPoint)
                    {
                        // Starts on the previous circle's rim, at the same angle a following
                        // circle would use to place its center.
                        startPoint = circle.startPoint + Quaternion.AngleAxis(-circle.offset - (180 - circle.angle) + circle.extra, Vector3.forward) *
                                                (Vector3.right * circle.radius);
                    }
                }
                else if (line != null)
                {
                    lineAngle = line.lineAngle;
                    clockWise = prev.clockWise;
                    if (!customStartPoint)
                        startPoint = prev.startPoint + prev.axis * (prev.realCount * prev.step);
                }
            }

            var rotate = Quaternion.AngleAxis(lineAngle, Vector3.forward);
            axis = rotate * Vector3.left;
            // The first point sits half a step from startPoint, so point i lies at (i + 0.5) *
            // step along axis.
            var firstPoint = startPoint + axis * step / 2f;
            for (int i = 0; i < realCount; i++)
            {
                var pos = firstPoint + axis * i * step;
                list[i + startCount] = pos;
            }
        }
    }
}

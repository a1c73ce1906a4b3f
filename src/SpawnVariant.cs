/*
 * Describes spawn patterns as variants, each a size paired with a Line or Circle shape, collected
 * into indexable sequences. Circle and Line fix the shape in their constructors. A plain
 * SpawnSequence's SetLenght replaces its array with an empty one. ReusableSpawnSequence
 * pre-creates variants and keeps a separate logical length, so callers can refill existing entries
 * with SetUp instead of allocating. ToString lists the first Length entries.
 */
using UnityEngine;

public class Circle : SpawnVariant
{
    public Circle(float size) : base(size)
    {
        type = Type.Circle;
    }
}
public class Line : SpawnVariant
{
    public Line(float size) : base(size)
    {
        type = Type.Line;
    }
}
public class SpawnVariant
{

    public enum Type
    {
        Line, Circle
    }

    public float size;
    public Type type;

    public SpawnVariant(float size, Type type)
    {
        SetUp(size, type);
    }
    /// <summary>
    /// The type stays at its default, Line, unless a subclass or SetUp sets it.
    /// </summary>
    public SpawnVariant(float size)
    {
        this.size = size;
    }
    public void SetUp(float size, Type type)
    {
        this.size = size;
        this.type = type;
    }
    public void SetUp(float size)
    {
        this.size = size;
    }
}
public class ReusableSpawnSequence : SpawnSequence
{
    public ReusableSpawnSequence(int capacity)
    {
        _variants = new SpawnVariant[capacity];
        for (int i = 0; i < capacity; i++)
        {
            _variants[i] = new SpawnVariant(1, SpawnVariant.Type.Circle);
        }
    }
    /// <summary>
    /// Starts at 0, so Length is 0 until SetLenght is called, whatever the capacity.
    /// </summary>
    int lenght;
    public override void SetLenght(int lenght)
    {
        int capacity = _variants.Length;
        // The array only grows: with capacity 4, SetLenght(6) adds entries 4 and 5, and a later
        // SetLenght(2) keeps all six but reports Length 2.
        if (lenght > capacity)
        {
            System.Array.Resize(ref _variants, lenght);
            for (int i = capacity; i < lenght; i++)
            {
                _variants[i] = new SpawnVariant(1, SpawnVariant.Type.Circle);
            }
        }
        this.lenght = lenght;
    }
    public override int Length { get { return lenght; } }

}
public class SpawnSequence
{
    protected SpawnVariant[] _variants;
    public SpawnSequence() { }

    public SpawnSequence(params SpawnVariant[] vars)
    {
        _variants = vars;
    }
    public SpawnVariant[] variants { get { return _variants; } }
    public override string ToString()
    {
        var str = string.Empty;
        for (int i = 0; i < Length; i++)
        {
            var v = _variants[i];
            // Sizes print with three decimals, such as "Circle(1.000); ".
            str += string.Format("{0}({1:0.000}); ", v.type, v.size);
        }
        return str;
    }
    public SpawnVariant this[int i]
    {
        set { _variants[i] = value; }
        get { return _variants[i]; }
    }
    public virtual void SetLenght(int lenght)
    {
        // Old contents are discarded and every new slot is null until assigned.
        _variants = new SpawnVariant[lenght];
    }
    public virtual int Length { get { return _variants.Length; } }
}

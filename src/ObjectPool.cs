// The type of Test's unused pool field; nothing in the game makes or calls one.
public class ObjectPool<T>
{
}

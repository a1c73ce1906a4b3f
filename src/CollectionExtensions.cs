using System.Collections.Generic;

// Helpers on lists and arrays: a random item, shuffling, and walking a list as a ring.
public static class CollectionExtensions
{
	// A random item of the list (default when the list is empty).
	public static T Random<T>(this IList<T> list)
	{
		if (list.Count == 0)
			return default(T);
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	// Fisher-Yates shuffle of the array in place.
	public static void Shuffle<T>(this System.Random rng, T[] array)
	{
		for (int i = array.Length - 1; i > 0; i--)
		{
			int j = rng.Next(i + 1);
			T tmp = array[i];
			array[i] = array[j];
			array[j] = tmp;
		}
	}

	// The index after index; after the last one the ring starts again at start.
	public static int NextIndex<T>(this IList<T> list, int index, int start = 0)
	{
		return index + 1 < list.Count ? index + 1 : start;
	}

	// The item after index, the first one after the last.
	public static T NextItem<T>(this IList<T> list, int index)
	{
		return list[list.NextIndex(index)];
	}

	// The item before index, the last one before the first.
	public static T PreviousItem<T>(this IList<T> list, int index)
	{
		return list[index > 0 ? index - 1 : list.Count - 1];
	}

	// The items strictly between from and to, walking the ring forward (from+1 .. to-1),
	// or backward when inverse (from-1 .. to+1). Polygon slicing closes each piece with
	// the two cut points itself, so they are not repeated here.
	public static List<T> BetweenItems<T>(this List<T> list, int from, int to, bool inverse = false)
	{
		List<T> result = new List<T>();
		int count = list.Count;
		if (count == 0)
			return result;
		int step = inverse ? count - 1 : 1;
		for (int i = (from + step) % count; i != to && result.Count < count; i = (i + step) % count)
			result.Add(list[i]);
		return result;
	}
}

using System.Collections.Generic;
using UnityEngine;

public static class CollectionExtensions
{
	public static T Random<T>(this IList<T> list) { throw new System.NotImplementedException(); }
	public static void Shuffle<T>(this System.Random rng, T[] array) { throw new System.NotImplementedException(); }
	public static int NextIndex<T>(this IList<T> list, int index, int start = 0) { throw new System.NotImplementedException(); }
	public static T NextItem<T>(this IList<T> list, int index) { throw new System.NotImplementedException(); }
	public static T PreviousItem<T>(this IList<T> list, int index) { throw new System.NotImplementedException(); }
	public static List<T> BetweenItems<T>(this List<T> list, int from, int to, bool inverse = false) { throw new System.NotImplementedException(); }
}

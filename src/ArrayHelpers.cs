/*
 * Shuffles or copies the first length items of an array; a zero, negative or too-large length
 * means the whole array.
 */
using UnityEngine;
using System.Collections.Generic;
public static class ArrayHelpers
{
    public static void Shuffle<T>(T[] array, int length = 0)
    {
		if(length<=0 || length>array.Length){length = array.Length;}
		int randomIndex;
        T temp;

		for (int i = 0; i < length; i++)
        {
			// The integer upper bound of Range is exclusive, so index i may swap with itself, and
			// earlier positions stay fixed.
			randomIndex = UnityEngine.Random.Range(i, length);
            temp = array[i];
			array[i] = array[randomIndex];
			array[randomIndex] = temp;
        }
    }
    
	public static List<T> ToList<T>(T[] array, int length = 0){		
		List<T> list = new List<T> ();

		if (length <= 0 || length > array.Length) {
			length = array.Length;
		}

		for (int i = 0; i < length; i++) {
			list.Add (array [i]);
		}

		return list;
	}
}

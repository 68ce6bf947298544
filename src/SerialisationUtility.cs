/*
 * Converts ints, bools, floats, vectors and colours to and from text, using the invariant culture
 * for floats so a saved "1.5" reads back the same under any locale. Composite values join their
 * floats with ';': for example, Vector3(1, 2.5, 0) becomes "1;2.5;0", and a Color is written as
 * r;g;b;a.
 */
using System;
using UnityEngine;
using System.Text;
using System.Globalization;

public static class SerialisationUtility {

	const char spliter = ';';

	public static string Serialise (int value) {
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static int DeserialiseInt(string value) {
		// Parses with the current culture, unlike DeserialiseFloat, and throws on text that is not
		// an integer.
		return int.Parse(value);
	}

	public static string Serialise(bool value) {
		return value ? "true" : "false";
	}

	public static bool DeserialiseBool(string value) {
		// Only the exact text "true" gives true; anything else, including "True", gives false.
		return value == "true";
	}

	public static string Serialise(Vector3 value) {
		var v1 = value.x.ToString(CultureInfo.InvariantCulture);
		var v2 = value.y.ToString(CultureInfo.InvariantCulture);
		var v3 = value.z.ToString(CultureInfo.InvariantCulture);

		StringBuilder sb = new StringBuilder();
		sb.Append(v1);
		sb.Append(spliter);
		sb.Append(v2);
		sb.Append(spliter);
		sb.Append(v3);
		return sb.ToString();
	}

	public static Vector3 DeserialiseVector3(string value) {
		// Needs at least three parts; extra parts are ignored, and fewer make the indexing throw.
		var splitVector3 = value.Split(spliter);
		var v1 = DeserialiseFloat(splitVector3[0]);
		var v2 = DeserialiseFloat(splitVector3[1]);
		var v3 = DeserialiseFloat(splitVector3[2]);
		return new Vector3(v1, v2, v3);
	}

    public static string Serialise(Vector2 value)
    {
        var v1 = value.x.ToString(CultureInfo.InvariantCulture);
        var v2 = value.y.ToString(CultureInfo.InvariantCulture);
		StringBuilder sb = new StringBuilder();
        sb.Append(v1);
        sb.Append(spliter);
        sb.Append(v2);
        return sb.ToString();
    }

    public static Vector2 DeserialiseVector2(string value)
    {
        var splitVector2 = value.Split(spliter);
        var v1 = DeserialiseFloat(splitVector2[0]);
        var v2 = DeserialiseFloat(splitVector2[1]);
        return new Vector2(v1, v2);
    }

    public static string Serialise(float value) {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    public static float DeserialiseFloat(string value) {
        // Throws a FormatException on text that is not a number in invariant format.
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    public static string Serialise(Color value)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(Serialise(value.r));
        sb.Append(spliter);
        sb.Append(Serialise(value.g));
        sb.Append(spliter);
        sb.Append(Serialise(value.b));
        sb.Append(spliter);
        sb.Append(Serialise(value.a));
        return sb.ToString();
    }

    public static Color DeserialiseColor(string value)
    {
        // Expects four parts in r;g;b;a order, as Serialise(Color) writes them.
        var splitColor = value.Split(spliter);

        return new Color()
        {
            r = DeserialiseFloat(splitColor[0]),
            g = DeserialiseFloat(splitColor[1]),
            b = DeserialiseFloat(splitColor[2]),
            a = DeserialiseFloat(splitColor[3])
        };
    }
    
}

// Stands in for System.Buffers.SearchValues<T> and the span helpers MemoryExtensions.SplitAny(span,
// SearchValues<char>) and MemoryExtensions.AsSpan(string, Range) of newer .NET, which net48 lacks.
// Compiled into the projects that call them (Landeno.PhotometrySuite.Import), so Range is the polyfilled one of that assembly.
using System.Collections.Generic;

namespace System.Buffers
{
	internal static class SearchValues
	{
		public static SearchValues<char> Create(ReadOnlySpan<char> values) => new SearchValues<char>(values.ToArray());
	}

	internal sealed class SearchValues<T> where T : IEquatable<T>
	{
		private readonly T[] _values;

		internal SearchValues(T[] values) => _values = values;

		public bool Contains(T value) => Array.IndexOf(_values, value) >= 0;
	}

	internal static class SearchValuesSpanExtensions
	{
		/// <summary>The ranges between the separators, empty ones included, as SplitAny yields them.</summary>
		public static List<Range> SplitAny(this ReadOnlySpan<char> source, SearchValues<char> separators)
		{
			var ranges = new List<Range>();
			var start = 0;
			for (var i = 0; i < source.Length; i++)
			{
				if (separators.Contains(source[i]))
				{
					ranges.Add(new Range(start, i));
					start = i + 1;
				}
			}

			ranges.Add(new Range(start, source.Length));
			return ranges;
		}

		public static ReadOnlySpan<char> AsSpan(this string text, Range range)
		{
			var (offset, length) = range.GetOffsetAndLength(text.Length);
			return text.AsSpan(offset, length);
		}
	}
}

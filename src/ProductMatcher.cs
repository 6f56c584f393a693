using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace FenroNo
{
	/// <summary>
	/// Matches a free-text product name against a list of candidate product names.
	/// Works on token level (word stems), not on characters: each query token must
	/// find its counterpart in the candidate, so "брокколи" cannot match "брусника".
	/// </summary>
	public class ProductMatcher
	{
		public class Candidate
		{
			public object Item;
			public string Name;
			public int Usage;

			internal string Simple;
			internal Token[] Tokens;
		}

		public class ProductMatch
		{
			public Candidate Candidate;
			public int Score;
			public double Rank;
		}

		internal class Token
		{
			public string Text;
			/// <summary>Word stem, null for digits.</summary>
			public string Stem;
			public int Weight;
		}

		public const int Threshold = 60;

		private const double UsageBonus = 20;
		private const int MinTokenSimilarity = 70;
		private const int StemSimilarity = 95;
		private const double MinQueryCoverage = 65;
		/// <summary>
		/// Penalty for the first query word missing in the candidate's first word,
		/// so that "мясо курица" does not match "Курица с мясом".
		/// </summary>
		private const double HeadMismatchFactor = 0.8;

		private readonly List<Candidate> candidates = new List<Candidate>();

		public int Count { get { return candidates.Count; } }

		public void Add(object item, string name, int usage)
		{
			var simple = Simplify(name);
			// Names that simplify to nothing are not stored, so every stored candidate has a
			// non-empty Simple.
			if (simple == string.Empty)
				return;
			candidates.Add(new Candidate
			{
				Item = item,
				Name = name,
				Usage = usage,
				Simple = simple,
				Tokens = Tokenize(simple)
			});
		}

		/// <summary>
		/// Returns the best candidate, or null if no candidate reaches <see cref="Threshold"/>.
		/// </summary>
		public Candidate Find(string name, out int score)
		{
			score = 0;
			var ranked = Rank(name);
			if (ranked.Count == 0)
				return null;
			score = ranked[0].Score;
			return ranked[0].Candidate;
		}

		/// <summary>
		/// Returns all candidates that pass the threshold, best first. A candidate with
		/// more dispatches gets a small bonus in the ordering, so that among equally
		/// close items the popular ones go first.
		/// </summary>
		public List<ProductMatch> Rank(string name)
		{
			var result = new List<ProductMatch>();
			if (string.IsNullOrWhiteSpace(name))
				return result;

			var simple = Simplify(name);
			var query = Tokenize(simple);

			var threshold = Threshold;
			var bestScore = 0;
			foreach (var candidate in candidates)
			{
				// Identical simplified names score 100 without tokenizing, so a name made only of
				// noise words or single letters still matches itself exactly.
				var s = candidate.Simple == simple ? 100 : Score(query, candidate.Tokens);
				if (s >= threshold)
				{
					result.Add(new ProductMatch { Candidate = candidate, Score = s });
					if (s > bestScore)
						bestScore = s;
				}
			}

			// a full match leaves no room for partial ones
			if (bestScore == 100)
				result.RemoveAll(x => x.Score < 100);

			var maxUsage = 0;
			foreach (var m in result)
				if (m.Candidate.Usage > maxUsage)
					maxUsage = m.Candidate.Usage;

			// Rank adds the bonus to the score only for ordering; the reported Score is unchanged.
			foreach (var m in result)
				m.Rank = m.Score + (maxUsage > 0 ? UsageBonus * Math.Log(1 + m.Candidate.Usage) / Math.Log(1 + maxUsage) : 0);

			// Ties are broken by usage, then by shorter name, then ordinally, so the order is
			// deterministic for the same input.
			result.Sort((a, b) =>
			{
				var c = b.Rank.CompareTo(a.Rank);
				if (c == 0)
					c = b.Candidate.Usage.CompareTo(a.Candidate.Usage);
				if (c == 0)
					c = a.Candidate.Simple.Length.CompareTo(b.Candidate.Simple.Length);
				if (c == 0)
					c = string.CompareOrdinal(a.Candidate.Simple, b.Candidate.Simple);
				return c;
			});

			return result;
		}

		/// <summary>
		/// Symmetric token score of two free-text names, 0..100.
		/// </summary>
		public static int Score(string query, string candidate)
		{
			var q = Simplify(query);
			var c = Simplify(candidate);
			if (q == string.Empty || c == string.Empty)
				return 0;
			if (q == c)
				return 100;
			return Score(Tokenize(q), Tokenize(c));
		}

		private static int Score(Token[] query, Token[] candidate)
		{
			if (query.Length == 0 || candidate.Length == 0)
				return 0;

			var forward = Coverage(query, candidate);
			// Candidates covering under 65% of the query's weighted letters are rejected before
			// the reverse pass is computed.
			if (forward < MinQueryCoverage)
				return 0;

			var backward = Coverage(candidate, query);
			// Forward coverage dominates: query "курица" against "курица филе" has forward 100 and
			// backward about 46, giving 84.
			return (int)Math.Round(0.7 * forward + 0.3 * backward);
		}

		private static double Coverage(Token[] a, Token[] b)
		{
			double matched = 0, total = 0;
			for (var i = 0; i < a.Length; i++)
			{
				var t = a[i];
				var best = 0;
				var bestIndex = -1;
				for (var j = 0; j < b.Length; j++)
				{
					var s = Similarity(t, b[j]);
					if (s > best)
					{
						best = s;
						bestIndex = j;
					}
				}
				double w = best;
				// Only a head word found at a later candidate position is penalized; a head word
				// found nowhere already contributes zero.
				if (i == 0 && bestIndex > 0)
					w *= HeadMismatchFactor;
				// Tokens are weighted by length, so long words decide the score more than short
				// ones or numbers.
				matched += w * t.Weight;
				total += t.Weight;
			}
			return total > 0 ? matched / total : 0;
		}

		private static int Similarity(Token a, Token b)
		{
			if (a.Text == b.Text)
				return 100;
			if (a.Stem != null && a.Stem == b.Stem)
				return StemSimilarity;
			// Minor spelling errors only (ROSA for ROSSA). Short words differing by one
			// letter are different words (Rossa and Proto), so demand the same first
			// letter and a high ratio for everything shorter. Numbers (no stem) match only
			// exactly: 150 and 1500 are different quantities.
			if (a.Stem == null || b.Stem == null || a.Text.Length < 3 || b.Text.Length < 3 || a.Text[0] != b.Text[0])
				return 0;
			var r = FuzzySharp.Fuzz.Ratio(a.Text, b.Text);
			// Ratios below 70 count as no match, so weak partial likeness never adds to coverage.
			return r >= MinTokenSimilarity ? r : 0;
		}

		#region Text preparation

		private static readonly Regex DecimalRegex = new Regex(@"(\d)[.,](\d)", RegexOptions.Compiled);
		private static readonly Regex SpaceRegex = new Regex(@"\s+", RegexOptions.Compiled);
		private static readonly Regex TokenRegex = new Regex(@"\d+(?:\.\d+)?|\p{L}+", RegexOptions.Compiled);

		private static KeyValuePair<Regex, string> Abbr(string abbr, string full)
		{
			return new KeyValuePair<Regex, string>(
				new Regex(@"(?<![\p{L}\d])" + Regex.Escape(abbr) + @"(?![\p{L}\d])", RegexOptions.Compiled),
				full);
		}

		// Restaurant shorthands as they are given by hand: "в/с" for "высшего сорта", etc.
		private static readonly KeyValuePair<Regex, string>[] Abbreviations = new[]
		{
			Abbr("в/с", "высшего сорта"),
			Abbr("1/с", "первого сорта"),
			Abbr("2/с", "второго сорта"),
			Abbr("с/м", "свежемороженый"),
			Abbr("б/к", "без кости"),
			Abbr("с/к", "сырокопченый"),
			Abbr("в/к", "варено копченый"),
			Abbr("п/к", "полукопченый"),
			Abbr("п/ф", " ")
		};

		private static readonly HashSet<string> Noise = new HashSet<string>
		{
			"и", "в", "с", "из", "на", "для", "по", "со", "или", "полуфабрикат", "пф",
			"and", "of", "with", "in"
		};

		// Inflection endings stripped from words to get a rough stem, longest first.
		private static readonly string[] Endings = new[]
		{
			"ами", "ями", "ого", "его", "ому", "ему", "ой", "ей", "ом", "ем",
			"ам", "ям", "ах", "ях", "ов", "ев", "ий", "ый", "ая", "яя", "ое", "ее", "ые",
			"ие", "ых", "их", "ую", "юю", "а", "я", "ы", "и", "о", "е", "у", "ю", "ь", "й"
		};

		/// <summary>
		/// Normalizes a name for comparison: lower case, expanded abbreviations,
		/// collapsed spaces, decimals in the dotted form.
		/// </summary>
		public static string Simplify(string s)
		{
			if (s == null)
				return string.Empty;
			// Mapping ё to е lets both spellings of a word compare equal.
			s = s.ToLowerInvariant().Replace('ё', 'е');
			// "1,35 кг" and "1.35 кг" must be the same quantity
			s = DecimalRegex.Replace(s, "$1.$2");
			// Abbreviations are expanded after decimal normalization and before spaces are
			// collapsed; "п/ф" becomes a space that the collapse then absorbs.
			foreach (var a in Abbreviations)
				s = a.Key.Replace(s, a.Value);
			return SpaceRegex.Replace(s, " ").Trim();
		}

		private static Token[] Tokenize(string simple)
		{
			var result = new List<Token>();
			foreach (Match m in TokenRegex.Matches(simple))
			{
				var value = m.Value;
				// Noise is checked on the raw token, before stemming, so only its exact forms are
				// dropped.
				if (Noise.Contains(value))
					continue;
				var isWord = char.IsLetter(value[0]);
				// single letters are units and fractions (г, л, а/м)
				if (isWord && value.Length < 2)
					continue;
				result.Add(new Token
				{
					Text = value,
					Stem = isWord ? Stem(value) : null,
					Weight = value.Length
				});
			}
			return result.ToArray();
		}

		private static string Stem(string word)
		{
			// The first matching ending wins, so the list must keep longer endings before the
			// shorter ones they end with.
			foreach (var e in Endings)
				if (word.Length - e.Length >= 3 && word.EndsWith(e, StringComparison.Ordinal))
					return word.Substring(0, word.Length - e.Length);
			return word;
		}

		#endregion
	}
}

/*
 * Turns a German Wiktionary extract into a WiktionaryEntry holding the page title, definitions and
 * usage examples. Parse takes the first page and its first revision and hands the wikitext to
 * ProcessLines. ProcessLines walks the text line by line, tracking the current "==", "===" and
 * template headings, and acts only under a "==" heading that contains the language template.
 * Definition and grammar lines become WordDefinition items once NormalizeWikidata strips their
 * markup. Numbered example lines collect in a shared buffer that AddUsage flushes into a
 * definition picked by number, before each new heading or item and once at the end.
 */
using System.Text;
using System;
using System.Text.RegularExpressions;
using Wiktionary;

namespace Wiktionary
{
	public class DeWiktionaryParser : IWiktionaryParser
	{
		/// <summary>
		/// Group 2 keeps the braces and pipe, so a heading like "== Haus ({{Sprache|Deutsch}}) =="
		/// still contains the language template that ProcessLines searches for.
		/// </summary>
		private static readonly string heading1Regex = "^(==)([\\w\\s\\{\\}\\|()]+)(==)$";

		private static readonly string heading2Regex = "^(===)([\\w\\s{\\}\\|,]+)(===)$";

		/// <summary>
		/// Matches a line that is only a template, such as "{{Beispiele}}", which names the current
		/// sub-section.
		/// </summary>
		private static readonly string heading3Regex = "^\\{\\{([\\w\\s]+)}}$";

		private static readonly string linkRegex = "(\\[{2})([\\w\\s’-]+?)(\\]{2})";

		private static readonly string wikipediaArticleRegex = "(\\[{2})([\\w\\s]+?)\\|([\\w\\s]+?)(\\]{2})";

		private static readonly string wikipediaArticleRegex2 = "\\{\\{\\w+\\|([\\w\\s]+?)}}";

		/// <summary>
		/// Runs after links and piped links are resolved, so it drops only the remaining bracket or
		/// template forms, with any colon and spaces after a template.
		/// </summary>
		private static readonly string contextDataRegex = "(\\[{2})([\\w\\W]+?)(\\]{2})|(\\{\\{)([\\w\\W]+?)(}}\\:?\\s*)";

		private static readonly string htmlTagRegex = "(<\\w+.*?/>)|(<\\w+.*?>.*?</\\w+>)";

		private static readonly string xmlCommentRegex = "(<!--)(.*?)(-->)";

		private static readonly string startingAndTrailingCommasRegex = "(^, )|(,$)";

		private static readonly string italicsAndBoldRegex = "'{2,3}";

		private static readonly string wordCharactersRegex = "\\w";

		public WiktionaryEntry Parse(WiktionaryExtract extract)
		{
			WiktionaryEntry wiktionaryEntry = new WiktionaryEntry();
			// An extract with no pages gives an entry with no word and no definitions.
			if (extract.query == null || extract.query.pages.Count == 0)
			{
				return wiktionaryEntry;
			}
			WiktionaryPage wiktionaryPage = extract.query.pages[0];
			wiktionaryEntry.word = wiktionaryPage.title;
			// A missing page still reports its title as the word.
			if (wiktionaryPage.missing.HasValue && wiktionaryPage.missing == true)
			{
				return wiktionaryEntry;
			}
			if (wiktionaryPage.revisions.Count == 0)
			{
				return wiktionaryEntry;
			}
			WiktionaryPageRevision wiktionaryPageRevision = wiktionaryPage.revisions[0];
			// Passing null as the word class accepts definitions from every "===" section.
			ProcessLines(wiktionaryPageRevision.content, "{{Sprache|Deutsch}}", null, wiktionaryEntry);
			return wiktionaryEntry;
		}

		private string NormalizeWikidata(string text)
		{
			// Links are unwrapped before contextDataRegex runs, or that pattern would delete their
			// text outright.
			text = Regex.Replace(text, linkRegex, "$2");
			text = Regex.Replace(text, wikipediaArticleRegex, "$3");
			text = Regex.Replace(text, htmlTagRegex, "");
			text = Regex.Replace(text, contextDataRegex, "");
			text = text.Replace("{{...}}", "[...]");
			text = Regex.Replace(text, xmlCommentRegex, "");
			text = Regex.Replace(text, startingAndTrailingCommasRegex, "");
			text = Regex.Replace(text, italicsAndBoldRegex, "");
			// A one-character result is returned without capitalisation.
			if (text.Length > 1)
			{
				text = char.ToUpper(text[0]) + text.Substring(1, text.Length - 1);
			}
			return text;
		}

		private void ProcessLines(string text, string wordLanguage, string wordClass, WiktionaryEntry result)
		{
			string heading1 = string.Empty;
			string heading2 = string.Empty;
			string heading3 = string.Empty;
			StringBuilder usageBuffer = new StringBuilder();
			int? definitionIndex = null;
			int sectionStart = 0;
			string[] lines = text.Split('\n');
			foreach (string line in lines)
			{
				if (Regex.IsMatch(line, heading1Regex))
				{
					AddUsage(result, ref definitionIndex, usageBuffer, endDefinition: true);
					heading1 = Regex.Replace(line, heading1Regex, "$2");
					continue;
				}
				if (Regex.IsMatch(line, heading2Regex))
				{
					AddUsage(result, ref definitionIndex, usageBuffer, endDefinition: true);
					heading2 = Regex.Replace(line, heading2Regex, "$2");
					// Example numbers count from this point. With 3 definitions already stored,
					// "[2]" maps to index 5, which AddUsage reads as definitions[4].
					sectionStart = result.definitions.Count;
					continue;
				}
				if (Regex.IsMatch(line, heading3Regex))
				{
					AddUsage(result, ref definitionIndex, usageBuffer, endDefinition: true);
					heading3 = Regex.Replace(line, heading3Regex, "$1");
					continue;
				}
				string context = heading2;
				// Headings are tracked for every language, but content lines count only under the
				// German one.
				if (!heading1.Contains(wordLanguage))
				{
					continue;
				}
				if (line.StartsWith(":") && heading3.Contains("Bedeutungen"))
				{
					AddUsage(result, ref definitionIndex, usageBuffer, endDefinition: true);
					if (wordClass == null || context.Contains(wordClass))
					{
						// Strips a prefix like ":[1] " before normalising.
						string localDefinition = Regex.Replace(line, ":\\[\\d+\\]\\s*", "");
						localDefinition = NormalizeWikidata(localDefinition);
						// A line left with no word character after normalising adds nothing.
						if (Regex.IsMatch(localDefinition, wordCharactersRegex))
						{
							WordDefinition wordDefinition = new WordDefinition();
							wordDefinition.definition = localDefinition;
							result.definitions.Add(wordDefinition);
						}
					}
				}
				else if (line.StartsWith(":") && heading3.Contains("Beispiele"))
				{
					Match match = Regex.Match(line, "^\\:\\[(\\d+)\\]\\s*(.*)$");
					if (match.Success)
					{
						AddUsage(result, ref definitionIndex, usageBuffer, endDefinition: true);
						definitionIndex = sectionStart + int.Parse(match.Groups[1].Value);
						// Numbers count from the start of the current section; those outside it drop the example. Its "::" continuation lines
						// still go into the buffer, but with no index AddUsage discards them.
						if (definitionIndex <= sectionStart || definitionIndex > result.definitions.Count)
						{
							definitionIndex = null;
							continue;
						}
						usageBuffer.Append(match.Groups[2].Value);
					}
					else if (line.StartsWith("::"))
					{
						// Continuation text is appended with no separator.
						usageBuffer.Append(line.Substring(2, line.Length - 2));
					}
				}
				else if (line.StartsWith("*") && heading3.Contains("Grammatische Merkmale"))
				{
					AddUsage(result, ref definitionIndex, usageBuffer, endDefinition: true);
					if (wordClass == null || context.Contains(wordClass))
					{
						// Strips numbering like "* 1. ". Grammar notes join the same list as
						// definitions, so they shift the numbers that examples map to.
						string grammarNote = Regex.Replace(line, "\\*\\s?\\d+\\.\\s*", "");
						grammarNote = NormalizeWikidata(grammarNote);
						if (Regex.IsMatch(grammarNote, wordCharactersRegex))
						{
							WordDefinition grammarDefinition = new WordDefinition();
							grammarDefinition.definition = grammarNote;
							result.definitions.Add(grammarDefinition);
						}
					}
				}
			}
			// Flushes an example still buffered when the text ends.
			AddUsage(result, ref definitionIndex, usageBuffer, endDefinition: true);
		}

		/// <summary>
		/// Attaches the buffered example only when an index is set and the buffer has text. The
		/// index is 1-based, and the buffer is cleared on every call.
		/// </summary>
		private void AddUsage(WiktionaryEntry entry, ref int? definitionIndex, StringBuilder buffer, bool endDefinition)
		{
			if (definitionIndex.HasValue && buffer.Length > 0)
			{
				string text = buffer.ToString().Replace("\n", "");
				text = NormalizeWikidata(text);
				if (Regex.IsMatch(text, wordCharactersRegex))
				{
					WordUsage item = new WordUsage
					{
						example = text
					};
					entry.definitions[definitionIndex.Value - 1].examples.Add(item);
				}
			}
			buffer.Length = 0;
			if (endDefinition)
			{
				definitionIndex = null;
			}
		}
	}
}

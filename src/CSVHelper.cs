using System.IO;
using System.Collections.Generic;
using System;
using System.Text;

/// <summary>
/// Helper class for CSV input and output
/// </summary>

public class CSVHelper
{
	#region Writer

	public class Writer
	{
		#region  Public types

		public enum LineEndingType
		{
			LF,     // Unix
			CRLF    // Windows (DOS & OS/2), CP/M, most non-Unix OSes
		}

		#endregion


		#region Construction
		
		/// <summary>
		/// Defaults to CRLF line endings; the Reader accepts either ending.
		/// </summary>
		public Writer(string file, LineEndingType lineEndType = LineEndingType.CRLF)
		{
			this.file = file;
			this.lineEnd = (lineEndType == LineEndingType.CRLF) ? "\r\n" : "\n";
		}

		#endregion

		#region Internals

		/// <summary>
		/// Quotes a field only if it holds a comma, a line break or a double quote, and doubles any
		/// embedded quotes. For example, say "hi", becomes "say ""hi""", and a,b becomes "a,b".
		/// </summary>
		private string escapeField(string field)
		{
			bool doSurround = false;

			string escapedField = field;

			if (escapedField.Contains(",") || escapedField.Contains("\n") || escapedField.Contains("\r"))
			{
				doSurround = true;
			}

			if (escapedField.Contains("\""))
			{
				escapedField = escapedField.Replace("\"", "\"\"");
				doSurround = true;
			}

			if (doSurround)
			{
				escapedField = "\"" + escapedField + "\"";
			}

			return escapedField;
		}

		#endregion

		#region Writing

		/// <summary>
		/// Each inner list becomes one line, with fields joined by commas and no comma after the
		/// last field. Any existing file is overwritten in full.
		/// </summary>
		public void Write(List<List<string>> entries)
		{
			var builder = new StringBuilder();
			foreach (var entry in entries)
			{
				for (int i = 0; i < entry.Count; ++i)
				{
					builder.Append(escapeField(entry[i]));
					if (i < entry.Count - 1)
					{
						builder.Append(",");
					}
				}

				builder.Append(lineEnd);
			}

			File.WriteAllText(file, builder.ToString());
		}

		#endregion

		#region  Members
		
		private string file;
		private string lineEnd = "\r\n";		// default to MSDOS standard

		#endregion	
	}

	#endregion

	#region Reader

	public class Reader
	{
		#region Constructors

		/// <summary>
		/// Reads the whole file at construction. Parse can then be called repeatedly, because it
		/// resets the cursor each time.
		/// </summary>
		public Reader(string file)
		{
			csvText = File.ReadAllText(file);
			// lastIdx is -1 for an empty file, so every bounds check fails at once and Parse
			// returns an empty list.
			lastIdx = csvText.Length - 1;
		}

		#endregion

		#region Parsing
		
		private void SkipWhitespace()
		{
			while (!AtLineEnd() && Char.IsWhiteSpace(csvText[idx]))
			{
				++idx;
			}
		}

		private bool AtLineEnd()
		{
			// Treats being past the end of the text as a line end, so field loops also stop at the
			// end of the input.
			return ((idx <= lastIdx) && (csvText[idx] == '\n' || csvText[idx] == '\r')) || idx > lastIdx;
		}
	
		private bool SkipLineEndings()
		{
			bool isAtLineEnd = false;

			while ((idx <= lastIdx) && (csvText[idx] == '\n' || csvText[idx] == '\r'))
			{
				isAtLineEnd = true;
				++idx;
			}

			// Any run of CR and LF characters counts as one break, so blank lines never produce
			// entries.
			return isAtLineEnd || idx > lastIdx;
		}

		/// <summary>
		/// Starts on the opening quote. Stops after the closing quote, or at the end of the text if
		/// no closing quote exists. A doubled quote yields a single quote.
		/// </summary>
		private string parseQuoted()
		{
			// Paired quotes represent an embedded quote

			System.Text.StringBuilder field = new System.Text.StringBuilder(string.Empty);
			
			++idx;

			while (idx <= lastIdx)
			{
				if (csvText[idx] == '"')
				{
					if ((idx + 1) <= lastIdx && (csvText[idx + 1] == '"'))
					{
						field.Append('"');
						idx+=2;
					}
					else
					{
						++idx;
						break;
					}
				}
				else
				{
					field.Append(csvText[idx]);
					++idx;
				}
			}

			return field.ToString();
		}	

		/// <summary>
		/// Leading whitespace is always skipped. Trailing whitespace is trimmed only if no quoted
		/// part was seen, so  "a b"  yields a b with its inner space kept.
		/// </summary>
		private string parseField()
		{
			// Quoted strings may contain line endings, so collect characters from here.

			SkipWhitespace();

			var field = new System.Text.StringBuilder(string.Empty);
			bool isQuoted = false;
			while (idx <= lastIdx && csvText[idx] != ',')
			{
				if (AtLineEnd())
				{
					break;
				}

				// Text after a closing quote is still appended, so "ab"cd yields abcd.
				if (csvText[idx] == '"')
				{
					field.Append(parseQuoted());
					SkipWhitespace();
					isQuoted = true;
				}
				else
				{
					field.Append(csvText[idx]);
					++idx;
				}
			}
			
			if (!isQuoted)
			{
				int i = field.Length - 1;
				for (; i>= 0; --i)
				{
					if (!Char.IsWhiteSpace(field[i]))
					{
						break;
					}
				}

				if (i < field.Length - 1)
				{
					// Even if it is i = -1, we want to remove at least the last character as we know it is a whitespace.
					field.Length = i + 1;
				}
			}

			return field.ToString();
		}

		/// <summary>
		/// A line that starts with a comma first gets an empty field here. The loop then steps past
		/// that comma and reads the next field.
		/// </summary>
		private List<string> parseEntry()
		{
			var entry = new List<string>();

			// Check to see if the first field in an entry (line) is empty.

			if (idx <= lastIdx && csvText[idx] == ',')
			{
				entry.Add(string.Empty);
			}

			while (!AtLineEnd())
			{
				if (idx <= lastIdx && csvText[idx] == ',')
				{
					++idx;
				}
			
				var field = parseField();
				entry.Add(field);
			}

			return entry;

		}

		/// <summary>
		/// Entries with no fields are dropped. An input of a, b parses to one entry holding "a" and
		/// "b".
		/// </summary>
		public List<List<string>> Parse()
		{
			idx = 0;

			var entries = new List<List<string>> ();

			SkipLineEndings();

			while (idx <= lastIdx)
			{
				var entry = parseEntry();

				if (entry.Count > 0)
				{
					entries.Add(entry);
				}

				SkipLineEndings();
			}

			return entries;
		}

		#endregion

		#region Members

		private string csvText;
		private int idx;
		private int lastIdx;

		#endregion
	}

	#endregion

}

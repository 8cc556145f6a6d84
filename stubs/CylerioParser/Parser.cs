// Stands in for Cylerio.Parser, the grammar-table parser engine that the Condition Builder runs on
// the Condition.cgt grammar; neither the engine nor the table can be had. This replacement parses
// the Windows Installer conditional statement syntax itself, behind the calls the Condition
// Builder makes: new Parser(Stream), OpenFile, Parse, CloseFile. The grammar stream is not read.
using System;
using System.IO;

namespace Cylerio.Parser
{
	/// <summary>
	/// What a call to Parse reports. Accept ends a parse of valid text; LexicalError (a character
	/// or literal no token starts with) and SyntaxError (tokens out of order) end an invalid one;
	/// NotLoadedError means no file is open.
	/// </summary>
	public enum ParseMessage
	{
		TokenRead,
		Reduction,
		Accept,
		NotLoadedError,
		LexicalError,
		SyntaxError
	}

	/// <summary>
	/// Parses one conditional statement:
	/// <code>
	/// expression  := imp
	/// imp         := eqv { IMP eqv }
	/// eqv         := xor { EQV xor }
	/// xor         := or { XOR or }
	/// or          := and { OR and }
	/// and         := not { AND not }
	/// not         := NOT not | term
	/// term        := ( expression ) | value [ comparison value ]
	/// value       := property | %environment | $component | ?component | &amp;feature | !feature
	///                | "literal" | integer
	/// comparison  := [~] ( = | &lt;&gt; | &lt; | &gt; | &lt;= | &gt;= | &gt;&lt; | &lt;&lt; | &gt;&gt; )
	/// </code>
	/// Names are a letter or underscore followed by letters, digits, underscores or periods; the
	/// operator words are not case-sensitive. Blank text is accepted, as the installer takes it as
	/// no condition.
	/// </summary>
	public class Parser
	{
		private enum TokenKind
		{
			Value,
			Comparison,
			Not,
			And,
			Or,
			Xor,
			Eqv,
			Imp,
			LParen,
			RParen,
			End
		}

		private string text;
		private int pos;
		private TokenKind token;

		/// <summary>
		/// The grammar table is built in; the stream (null when the table is missing) is not read.
		/// </summary>
		public Parser(Stream grammar)
		{
		}

		/// <summary>
		/// Reads the statement to parse from a file.
		/// </summary>
		public void OpenFile(string fileName)
		{
			StreamReader reader = new StreamReader(fileName);
			text = reader.ReadToEnd();
			reader.Close();
		}

		/// <summary>
		/// Parses the whole statement and reports Accept or the error that ended it.
		/// </summary>
		public ParseMessage Parse()
		{
			if (text == null)
				return ParseMessage.NotLoadedError;
			pos = 0;
			try
			{
				Next();
				if (token != TokenKind.End)
				{
					Expression();
					if (token != TokenKind.End)
						return ParseMessage.SyntaxError;
				}
				return ParseMessage.Accept;
			}
			catch (LexicalException)
			{
				return ParseMessage.LexicalError;
			}
			catch (SyntaxException)
			{
				return ParseMessage.SyntaxError;
			}
		}

		/// <summary>
		/// Ends the parse of the open file.
		/// </summary>
		public void CloseFile()
		{
			text = null;
		}

		#region Grammar
		private void Expression()
		{
			Binary(TokenKind.Imp);
		}

		/// <summary>
		/// One level of the logical operators, IMP binding loosest and AND tightest.
		/// </summary>
		private void Binary(TokenKind op)
		{
			if (op == TokenKind.And)
				NotFactor();
			else
				Binary(op - 1);
			while (token == op)
			{
				Next();
				if (op == TokenKind.And)
					NotFactor();
				else
					Binary(op - 1);
			}
		}

		private void NotFactor()
		{
			if (token == TokenKind.Not)
			{
				Next();
				NotFactor();
			}
			else
				Term();
		}

		private void Term()
		{
			if (token == TokenKind.LParen)
			{
				Next();
				Expression();
				Expect(TokenKind.RParen);
			}
			else
			{
				Expect(TokenKind.Value);
				if (token == TokenKind.Comparison)
				{
					Next();
					Expect(TokenKind.Value);
				}
			}
		}

		private void Expect(TokenKind kind)
		{
			if (token != kind)
				throw new SyntaxException();
			Next();
		}
		#endregion

		#region Tokens
		/// <summary>
		/// Reads the next token into token.
		/// </summary>
		private void Next()
		{
			while (pos < text.Length && Char.IsWhiteSpace(text[pos]))
				pos++;
			if (pos >= text.Length)
			{
				token = TokenKind.End;
				return;
			}

			char c = text[pos];
			if (c == '(')
			{
				pos++;
				token = TokenKind.LParen;
			}
			else if (c == ')')
			{
				pos++;
				token = TokenKind.RParen;
			}
			else if (c == '"')
			{
				int end = text.IndexOf('"', pos + 1);
				if (end < 0)
					throw new LexicalException();
				pos = end + 1;
				token = TokenKind.Value;
			}
			else if (Char.IsDigit(c) || (c == '-' && pos + 1 < text.Length && Char.IsDigit(text[pos + 1])))
			{
				pos++;
				while (pos < text.Length && Char.IsDigit(text[pos]))
					pos++;
				token = TokenKind.Value;
			}
			else if (c == '%' || c == '$' || c == '?' || c == '&' || c == '!')
			{
				pos++;
				if (!Name())
					throw new LexicalException();
				token = TokenKind.Value;
			}
			else if (c == '~' || c == '=' || c == '<' || c == '>')
			{
				Comparison();
			}
			else
			{
				int start = pos;
				if (!Name())
					throw new LexicalException();
				switch (text.Substring(start, pos - start).ToUpper())
				{
					case "NOT": token = TokenKind.Not; break;
					case "AND": token = TokenKind.And; break;
					case "OR": token = TokenKind.Or; break;
					case "XOR": token = TokenKind.Xor; break;
					case "EQV": token = TokenKind.Eqv; break;
					case "IMP": token = TokenKind.Imp; break;
					default: token = TokenKind.Value; break;
				}
			}
		}

		/// <summary>
		/// Reads a name at pos: a letter or underscore, then letters, digits, underscores, periods.
		/// </summary>
		private bool Name()
		{
			if (pos >= text.Length || !(IsLetter(text[pos]) || text[pos] == '_'))
				return false;
			pos++;
			while (pos < text.Length && (IsLetter(text[pos]) || Char.IsDigit(text[pos]) || text[pos] == '_' || text[pos] == '.'))
				pos++;
			return true;
		}

		private static bool IsLetter(char c)
		{
			return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
		}

		/// <summary>
		/// Reads a comparison operator, with the ~ that makes a string comparison ignore case.
		/// </summary>
		private void Comparison()
		{
			if (text[pos] == '~')
				pos++;
			string[] ops = new string[] {"<=", ">=", "<>", "><", "<<", ">>", "<", ">", "="};
			foreach (string op in ops)
			{
				if (String.CompareOrdinal(text, pos, op, 0, op.Length) == 0)
				{
					pos += op.Length;
					token = TokenKind.Comparison;
					return;
				}
			}
			throw new LexicalException();
		}
		#endregion

		private class LexicalException : Exception
		{
		}

		private class SyntaxException : Exception
		{
		}
	}
}

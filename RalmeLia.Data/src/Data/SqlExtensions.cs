/*
 * Tests a token's kind and its value in one call: an as cast, then a reference comparison with the
 * shared registered keyword or character.
 */
namespace RalmeLia.Data
{
	public static class SqlExtensions
	{
		public static bool IsKeyword(this SqlToken token, SqlKeywords keyword)
		{
			var kwToken = token as SqlKeywordToken;
			return kwToken != null && kwToken.Keyword == keyword;
		}

		public static bool IsCharacter(this SqlToken token, SqlCharacters character)
		{
			var charToken = token as SqlCharacterToken;
			return charToken != null && charToken.Character == character;
		}
	}
}

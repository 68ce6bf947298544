using System.Collections.Generic;

/// <summary>
/// Counts outstanding requests as handles: each AddToken hands out a Token, and the counter is Empty
/// again only once every handed-out token has been given back.
/// </summary>
public class TokenCounter
{
	public class Token
	{
	}

	List<Token> tokens = new List<Token>();

	public bool Empty
	{
		get { return tokens.Count == 0; }
	}

	public Token AddToken()
	{
		Token token = new Token();
		tokens.Add(token);
		return token;
	}

	/// <summary>
	/// A token that is null or already removed changes nothing.
	/// </summary>
	public void RemoveToken(Token token)
	{
		tokens.Remove(token);
	}
}

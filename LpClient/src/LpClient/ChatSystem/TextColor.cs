/*
 * Chat text colors, implicitly numbered zero to three in declaration order.
 */
namespace LpClient.ChatSystem
{
    public enum TextColor
	{
        Green,
		Red,
		Yellow,
		White
	}
}

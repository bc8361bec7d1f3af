/// <summary>
/// Holds one dialog line's text, head sprite index and balloon orientation, matching
/// DialogBalloon.Initialize's arguments.
/// </summary>
public class DialogContent
{
	public string 							text;
	public int 								headSprite;
	public DialogBalloon.Orientation		orientation;

	public DialogContent(string text, int headSprite, DialogBalloon.Orientation orientation)
	{
		this.text = text;
		this.headSprite = headSprite;
		this.orientation = orientation;
	}

}

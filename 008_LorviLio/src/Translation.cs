/*
 * Holds one translated text, an empty string until it is set.
 */
namespace LorviLio
{
  public class Translation
  {
    private string text;

    public string Text
    {
      get { return text; }
      set { text = value; }
    }

    public Translation()
    {
      text = "";
    }
  }
}

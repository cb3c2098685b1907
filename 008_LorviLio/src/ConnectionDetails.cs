namespace LorviLio
{
  /// <summary>
  /// The project's languages as the host names them, e.g. "German (Germany)".
  /// </summary>
  public struct LanguagePair
  {
    public string SourceLanguage;
    public string TargetLanguage;
  }

  /// <summary>
  /// The settings a connection string holds, in its field order: host; proxy; port; has-proxy;
  /// subscription key; engine category.
  /// </summary>
  public struct ConnectionDetails
  {
    public string HostName;
    public string ProxyServer;
    public string PortNumber;
    public bool HasProxy;
    public string SubscriptionKey;
    public TranslationEngine SelectedEngine;
  }

  /// <summary>
  /// One engine of the service's language list: a language pair (two-letter codes) in a category.
  /// The field names bind the JSON keys "from", "to" and "category".
  /// </summary>
  public class TranslationEngine
  {
    public string From;
    public string To;
    public string Category;
  }
}

/*
 * Defines the data shapes the connector uses: classes mirroring the JSON of the service's
 * language-list reply for Newtonsoft deserialization, and value-type structs for a source/match
 * pair, connection settings and a language pair.
 */
using System.Collections.Generic;

namespace GoogleAPIConnector
{
  /// <summary>
  /// One entry of the language list; language is the code ParseLanguageResponse passes to
  /// CultureInfo, and the lowercase property names match the JSON keys.
  /// </summary>
  public class Language
  {
    public string language { get; set; }
    public string name { get; set; }
  }

  public class Data
  {
    public List<Language> languages { get; set; }
  }

  /// <summary>
  /// Root of the reply, read as data.languages.
  /// </summary>
  public class LanguageResponse
  {
    public Data data { get; set; }
  }

  public struct MTHit
  {
    private string _Match;
    private string _Source;
    public string Source
    {
      get
      {
        return _Source;
      }
      set
      {
        _Source = value;
      }
    }
    public string Match
    {
      get
      {
        return _Match;
      }
      set
      {
        _Match = value;
      }
    }
  }

  /// <summary>
  /// A struct, so assigning it copies every field; a change made through one copy, such as setting
  /// IsValidAPIKey on the connector's field, does not reach other copies.
  /// </summary>
  public struct ConnectionDetails
  {
    private bool _HasProxy;
    private string _ProxyServer;
    private string _PortNumber;
    private string _GoogleAPIKey;
    private bool _IsValidProxy;
    private bool _IsValidAPIKey;
    public bool HasProxy
    {
      get
      {
        return _HasProxy;
      }
      set
      {
        _HasProxy = value;
      }
    }
    public string ProxyServer
    {
      get
      {
        return _ProxyServer;
      }
      set
      {
        _ProxyServer = value;
      }
    }
    public string PortNumber
    {
      get
      {
        return _PortNumber;
      }
      set
      {
        _PortNumber = value;
      }
    }
    public string GoogleAPIKey
    {
      get
      {
        return _GoogleAPIKey;
      }
      set
      {
        _GoogleAPIKey = value;
      }
    }
    public bool IsValidProxy
    {
      get
      {
        return _IsValidProxy;
      }
      set
      {
        _IsValidProxy = value;
      }
    }
    public bool IsValidAPIKey
    {
      get
      {
        return _IsValidAPIKey;
      }
      set
      {
        _IsValidAPIKey = value;
      }
    }
  }

  /// <summary>
  /// Holds the two language codes; both fields stay null until set.
  /// </summary>
  public struct LanguagePair
  {
    private string _SourceLanguage;
    private string _TargetLanguage;
    public string SourceLanguage
    {
      get
      {
        return _SourceLanguage;
      }
      set
      {
        _SourceLanguage = value;
      }
    }
    public string TargetLanguage
    {
      get
      {
        return _TargetLanguage;
      }
      set
      {
        _TargetLanguage = value;
      }
    }
  }
}

/*
 * Target type for a deserialized translation response: a Translations list that starts empty and
 * whose first entry RunGetSingleTranslation reads.
 */
using System.Collections.Generic;

namespace LorviLio
{
  public class TranslationsList
  {
    // Declare private variables

    List<Translation> translationsList;

    // Constructors

    public TranslationsList()
    {
      translationsList = new List<Translation>();
    }

    public List<Translation> Translations
    {
      get { return translationsList; }
      set { translationsList = value; }
    }
  }
}

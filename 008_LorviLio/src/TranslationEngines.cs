/*
 * Wraps a public list of TranslationEngine objects in the translation_engines field.
 */
using System.Collections.Generic;

namespace LorviLio
{
  public class TranslationEngines
  {
    public List<TranslationEngine> translation_engines;
  }
}

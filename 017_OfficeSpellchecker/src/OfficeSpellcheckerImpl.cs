/*
 * Drives a running copy of Microsoft Word through late binding to act as a spell checker.
 * LoadWordInterop finds a Word interop assembly and its application type. InitWordSpellCheck,
 * which must be called first, uses them to start Word in wordapp with one blank document. Every
 * query reads wordapp: the dictionary methods walk Word's Languages collection, while
 * CheckSpelling and GetSpellSuggestions overwrite the first document's content with the word and
 * read Word's error or suggestion collections. QuitWordSpellCheck closes the documents, quits Word
 * and clears wordapp, after which the queries return their no-Word defaults.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;
using System.Runtime.CompilerServices;





namespace OfficeSpellchecker
{

	/// <summary>
	/// An instance keeps at most one Word application object in wordapp, between InitWordSpellCheck
	/// and a successful QuitWordSpellCheck.
	/// </summary>
	public class OfficeSpellcheckerImpl : OfficeSpellCheck
	{

		public OfficeSpellcheckerImpl()
		{
			
			
			this.attemptedInteropLoad = false;
			this.assemblyLoadSuccessful = false;
			this.wordInteropAssembly = null;
			this.wordAssemblyName2016 = "Microsoft.Office.Interop.Word, Version=16.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
			this.wordAssemblyName2013 = "Microsoft.Office.Interop.Word, Version=15.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
			this.wordAssemblyName2010 = "Microsoft.Office.Interop.Word, Version=14.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
			this.wordAssemblyName2007 = "Microsoft.Office.Interop.Word, Version=12.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
			this.wordAssemblyName2003 = "Microsoft.Office.Interop.Word, Version=11.0.0.0, Culture=neutral, PublicKeyToken=71e9bce111e9429c";
			this.wordapp = null;
			this.wordappTemp = null;
			this.wordApplication = null;
			this.wordApplicationClassname = "Microsoft.Office.Interop.Word.ApplicationClass";
		}
		/// <summary>
		/// Set on the first LoadWordInterop call and never cleared, so the assembly search runs at
		/// most once per instance.
		/// </summary>
		private bool attemptedInteropLoad;
		/// <summary>
		/// True only when an interop assembly loaded and its application type was found;
		/// InitWordSpellCheck reads this flag rather than the return value of LoadWordInterop.
		/// </summary>
		private bool assemblyLoadSuccessful;
		private System.Reflection.Assembly wordInteropAssembly;
		private string wordAssemblyName2016;
		private string wordAssemblyName2013;
		private string wordAssemblyName2010;
		private string wordAssemblyName2007;
		private string wordAssemblyName2003;
		/// <summary>
		/// The live Word application; null means not started or already quit, and every public
		/// query checks it first.
		/// </summary>
		private object wordapp;
		/// <summary>
		/// Holds an extra Word instance only within InitWordSpellCheck; it is quit and cleared
		/// there.
		/// </summary>
		private object wordappTemp;
		/// <summary>
		/// Application type found in the loaded assembly and handed to Activator.CreateInstance.
		/// </summary>
		private Type wordApplication;
		private string wordApplicationClassname;
		
		/// <summary>
		/// Tries each assembly name until one loads, then resolves the application class. Returns
		/// false on any call after the first, even if that first call succeeded.
		/// </summary>
		private bool LoadWordInterop()
		{
			bool loadWordInteropRet = default(bool);
			if (attemptedInteropLoad)
			{
                loadWordInteropRet = false;
            }
			else
			{
				
				attemptedInteropLoad = true;

                // Each block runs only while no earlier name has loaded, so the highest listed
                // version that loads wins; a failed Load leaves wordInteropAssembly null.
                if (assemblyLoadSuccessful == false)
                {
                    try
                    {
                        wordInteropAssembly = System.Reflection.Assembly.Load(wordAssemblyName2016);
                        assemblyLoadSuccessful = true;
                    }
                    catch (Exception)
                    {
                        wordInteropAssembly = null;
                    }
                }

                if (assemblyLoadSuccessful == false)
                {
                    try
                    {
                        wordInteropAssembly = System.Reflection.Assembly.Load(wordAssemblyName2013);
                        assemblyLoadSuccessful = true;
                    }
                    catch (Exception)
                    {
                        wordInteropAssembly = null;
                    }
                }

                if (assemblyLoadSuccessful == false)
				{
					try
					{
						wordInteropAssembly = System.Reflection.Assembly.Load(wordAssemblyName2010);
						assemblyLoadSuccessful = true;
					}
					catch (Exception)
					{
						wordInteropAssembly = null;
					}
				}
				
				if (assemblyLoadSuccessful == false)
				{
					try
					{
						wordInteropAssembly = System.Reflection.Assembly.Load(wordAssemblyName2007);
						assemblyLoadSuccessful = true;
					}
					catch (Exception)
					{
						wordInteropAssembly = null;
					}
				}
				
				if (assemblyLoadSuccessful == false)
				{
					try
					{
						wordInteropAssembly = System.Reflection.Assembly.Load(wordAssemblyName2003);
						assemblyLoadSuccessful = true;
					}
					catch (Exception)
					{
						wordInteropAssembly = null;
					}
				}
				
				if (assemblyLoadSuccessful == true)
				{
					try
					{
						// GetType with throwOnError true throws if the class is missing, and the
						// catch turns that back into a failed load so callers need check only one
						// flag.
						wordApplication = this.wordInteropAssembly.GetType(this.wordApplicationClassname, true);
					}
					catch (Exception)
					{
						wordApplication = null;
						this.assemblyLoadSuccessful = false;
					}
				}
				
				loadWordInteropRet = this.assemblyLoadSuccessful;
			}
			return loadWordInteropRet;
		}
		
		/// <summary>
		/// Fills LangArray with display names of installed proofing dictionaries and returns how
		/// many were found, which may exceed the array length. For example, five dictionaries and a
		/// three-slot array fill slots 0 to 2 and return 5. LangArray must be non-null.
		/// </summary>
		public int GetDictionaryList(ref string[] LangArray)
		{
			int getDictionaryListRet = default(int);
			int langUpperbound = LangArray.GetLength(0);

			// Without Word, slot 0 gets a message and the count is 0, so callers must use the
			// return value, not the array contents, to tell results from messages.
			if (this.wordapp == null)
			{
				if (langUpperbound > 0)
				{
					LangArray[0] = "No Microsoft Office applications found.";
				}
				getDictionaryListRet = 0;
			}
			else
			{
				var dictionaryID = new List<string>();
				var dictionaryPath = new List<string>();

				object wordLanguages = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(this.wordapp, null, "Languages", new object[] {}, null, null, null));
                Conversions.ToInteger(NewLateBinding.LateGet(wordLanguages, null, "Count", new object[] {}, null, null, null));

                var languageEnumerator = ((System.Collections.IEnumerable)wordLanguages).GetEnumerator();

				try
				{
					while (languageEnumerator.MoveNext())
					{
						object wordLanguage = RuntimeHelpers.GetObjectValue(languageEnumerator.Current);
						// The comparison is binary and case-sensitive, so it skips only the exact
						// local name "(no proofing)".
						if (Operators.CompareString(NewLateBinding.LateGet(wordLanguage, null, "NameLocal", new object[] {}, null, null, null).ToString(), "(no proofing)", false) != 0)
						{
							object spellingDictionary = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(wordLanguage, null, "ActiveSpellingDictionary", new object[] {}, null, null, null));
							// Languages with a spelling dictionary are keyed by that dictionary's
							// Name; those without one fall back to their grammar dictionary in the
							// else branch.
							if (spellingDictionary != null)
							{
								// Several languages can share one dictionary; the Name check keeps
								// only the first language that uses it.
								if (!dictionaryID.Contains(Conversions.ToString(NewLateBinding.LateGet(spellingDictionary, null, "Name", new object[] {}, null, null, null))))
								{
									string dictionaryDescWithPath;
									// The local name is cut before its first parenthesis, so
									// "English (United States)" becomes "English " with the
									// trailing space kept; a name starting with "(" yields an
									// empty string, which is skipped below.
									if (Operators.ConditionalCompareObjectNotEqual(NewLateBinding.LateGet(NewLateBinding.LateGet(wordLanguage, null, "NameLocal", new object[] {}, null, null, null), null, "IndexOf", new object[] {"("}, null, null, null), -1, false))
									{
										dictionaryDescWithPath = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(wordLanguage, null, "NameLocal", new object[] {}, null, null, null), null, "Substring", new object[] {0, NewLateBinding.LateGet(NewLateBinding.LateGet(wordLanguage, null, "NameLocal", new object[] {}, null, null, null), null, "IndexOf", new object[] {"("}, null, null, null)}, null, null, null));
									}
									else
									{
										dictionaryDescWithPath = Conversions.ToString(NewLateBinding.LateGet(wordLanguage, null, "NameLocal", new object[] {}, null, null, null));
									}

									if (!(string.IsNullOrEmpty(dictionaryDescWithPath)))
									{
										// IDs and names are added together, keeping both lists the
										// same length and aligned by index.
										dictionaryID.Add(Conversions.ToString(NewLateBinding.LateGet(spellingDictionary, null, "Name", new object[] {}, null, null, null)));
										dictionaryPath.Add(dictionaryDescWithPath);
									}
								}
							}
							else
							{
								object grammarDictionary = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(wordLanguage, null, "ActiveGrammarDictionary", new object[] {}, null, null, null));
								if (grammarDictionary != null && !dictionaryID.Contains(Conversions.ToString(NewLateBinding.LateGet(grammarDictionary, null, "Name", new object[] {}, null, null, null))))
								{
									RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(wordLanguage, null, "Name", new object[] {}, null, null, null));
									string dictionaryDescWithPath;
									if (Operators.ConditionalCompareObjectNotEqual(NewLateBinding.LateGet(NewLateBinding.LateGet(wordLanguage, null, "NameLocal", new object[] {}, null, null, null), null, "IndexOf", new object[] {"("}, null, null, null), -1, false))
									{
										dictionaryDescWithPath = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(wordLanguage, null, "NameLocal", new object[] {}, null, null, null), null, "Substring", new object[] {0, NewLateBinding.LateGet(NewLateBinding.LateGet(wordLanguage, null, "NameLocal", new object[] {}, null, null, null), null, "IndexOf", new object[] {"("}, null, null, null)}, null, null, null));
									}
									else
									{
										dictionaryDescWithPath = Conversions.ToString(NewLateBinding.LateGet(wordLanguage, null, "NameLocal", new object[] {}, null, null, null));
									}

									if (!(string.IsNullOrEmpty(dictionaryDescWithPath)))
									{
										dictionaryID.Add(Conversions.ToString(NewLateBinding.LateGet(grammarDictionary, null, "Name", new object[] {}, null, null, null)));
										dictionaryPath.Add(dictionaryDescWithPath);
									}
								}
							}
						}
					}
				}
				finally
				{
					// Disposing in finally releases the enumerator even when a late-bound call
					// throws partway through the walk.
					if (languageEnumerator is IDisposable)
					{
						((IDisposable)languageEnumerator).Dispose();
					}
				}
				

				if (dictionaryPath.Count > 0)
				{
					int lastPathIndex = checked(dictionaryPath.Count - 1);
					for (int pathIndex = 0; pathIndex <= lastPathIndex; pathIndex = checked(pathIndex + 1))
					{
						// Entries beyond the array's length are dropped but still counted in the
						// return value.
						if (pathIndex < langUpperbound)
						{
							LangArray[pathIndex] = dictionaryPath[pathIndex];
						}
					}
				}
				
				if (dictionaryPath.Count == 0 && langUpperbound > 0)
				{
					LangArray[0] = "No Word Dictionaries Found.";
				}
				getDictionaryListRet = dictionaryPath.Count;
			}
			return getDictionaryListRet;
		}
		
		/// <summary>
		/// Returns Word's suggestions for wordToCheck in the given language, writing as many as fit
		/// into SuggestArray and returning the full count. Returns 0 when Word is not started or
		/// has no open document; otherwise SuggestArray must be non-null.
		/// </summary>
		public int GetSpellSuggestions(string wordToCheck, string dictionaryLanguage, ref string[] SuggestArray)
		{
			int getSpellSuggestionsRet = default(int);
			if (this.wordapp == null)
			{
				getSpellSuggestionsRet = 0;
			}
			else
			{
				int SuggestArrayLength = SuggestArray.GetLength(0);
				List<string> tempList = new List<string>();
				// Suggestions are computed in document 1, the document InitWordSpellCheck adds, so
				// at least one document must be open.
				if (Operators.ConditionalCompareObjectGreater(NewLateBinding.LateGet(NewLateBinding.LateGet(this.wordapp, null, "Documents", new object[] {}, null, null, null), null, "Count", new object[] {}, null, null, null), 0, false))
				{
					object wordVar = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(NewLateBinding.LateGet(this.wordapp, null, "Documents", new object[] {1}, null, null, null), null, "Content", new object[] {}, null, null, null));
					// The whole content is replaced with the word and then tagged with the
					// language, with proofing on, so Word judges exactly that text against the
					// wanted dictionary. The language is set after the text so it applies to the
					// new text, and the previous content is lost.
					NewLateBinding.LateSet(wordVar, null, "Text", new object[] {wordToCheck}, null, null);
					NewLateBinding.LateSet(wordVar, null, "LanguageID", new object[] {dictionaryLanguage}, null, null);
					NewLateBinding.LateSet(wordVar, null, "NoProofing", new object[] {false}, null, null);
					var suggestionEnumerator = ((System.Collections.IEnumerable)NewLateBinding.LateGet(wordVar, null, "GetSpellingSuggestions", new object[] {}, null, null, null)).GetEnumerator();
					try
					{
						while (suggestionEnumerator.MoveNext())
						{
							object suggestion = RuntimeHelpers.GetObjectValue(suggestionEnumerator.Current);
							// The Name of each returned item is stored as the suggestion string.
							tempList.Add(Conversions.ToString(NewLateBinding.LateGet(suggestion, null, "Name", new object[] {}, null, null, null)));
						}
					}
					finally
					{
						if (suggestionEnumerator is IDisposable)
						{
							((IDisposable)suggestionEnumerator).Dispose();
						}
					}
					if (tempList.Count > 0)
					{
						int loopUpperBound = checked(tempList.Count - 1);
						for (int loopIndex = 0; loopIndex <= loopUpperBound; loopIndex = checked(loopIndex + 1))
						{
							if (loopIndex < SuggestArrayLength)
							{
								SuggestArray[loopIndex] = tempList[loopIndex];
							}
						}
					}
				}
				getSpellSuggestionsRet = tempList.Count;
			}
			return getSpellSuggestionsRet;
		}
		
		/// <summary>
		/// Loads the interop on first use and starts Word with one new empty document. Returns a
		/// boxed bool that is true when Word is ready, including when it was already running.
		/// </summary>
		public object InitWordSpellCheck()
		{
			object initWordSpellCheckRet = default(object);
			if (this.attemptedInteropLoad == false)
			{
				LoadWordInterop();
			}
			
			if (this.assemblyLoadSuccessful == false)
			{
				initWordSpellCheckRet = false;
			}
			else
			{
				// An existing wordapp is reused, so repeated calls do not start more Word
				// instances.
				if (this.wordapp == null)
				{
					try
					{
						// Two instances are created in turn and the first is quit straight away,
						// so only wordapp stays running.
						wordappTemp = RuntimeHelpers.GetObjectValue(Activator.CreateInstance(wordApplication));
						wordapp = RuntimeHelpers.GetObjectValue(Activator.CreateInstance(wordApplication));
						NewLateBinding.LateCall(wordappTemp, null, "Quit", new object[] {}, null, null, null, true);
						wordappTemp = null;
						// Documents.Add gives CheckSpelling and GetSpellSuggestions the document
						// they write into; without it they return their no-document defaults.
						NewLateBinding.LateCall(NewLateBinding.LateGet(this.wordapp, null, "Documents", new object[] {}, null, null, null), null, "Add", new object[] {}, null, null, null, true);
                        initWordSpellCheckRet = true;
					}
					catch (Exception)
					{
						// Any startup failure goes through QuitWordSpellCheck, which closes and
						// quits wordapp if it was already created, before false is reported.
						QuitWordSpellCheck();
                        initWordSpellCheckRet = false;
					}
				}
				else
				{
					initWordSpellCheckRet = true;
				}
			}
			return initWordSpellCheckRet;
		}
		
		/// <summary>
		/// Closes each open document, passing 0 to Close, then quits Word. Returns a boxed bool
		/// that is true when nothing was running or Quit succeeded.
		/// </summary>
		public object QuitWordSpellCheck()
		{
			object quitWordSpellCheckRet = default(object);
			if (wordapp == null)
			{
                quitWordSpellCheckRet = true;
			}
			else
			{
				System.Collections.IEnumerator documentEnumerator = null;
				try
				{
					// An error while reading or closing documents is not caught here; it
					// propagates to the caller with wordapp still set.
					documentEnumerator = ((System.Collections.IEnumerable)NewLateBinding.LateGet(wordapp, null, "Documents", new object[] {}, null, null, null)).GetEnumerator();
					while (documentEnumerator.MoveNext())
					{
						NewLateBinding.LateCall(RuntimeHelpers.GetObjectValue(documentEnumerator.Current), null, "Close", new object[] {0}, null, null, null, true);
					}
				}
				finally
				{
					if (documentEnumerator is IDisposable)
					{
						((IDisposable)documentEnumerator).Dispose();
					}
				}
				try
				{
					NewLateBinding.LateCall(wordapp, null, "Quit", new object[] {}, null, null, null, true);
					// wordapp is cleared only after Quit succeeds; if Quit throws, wordapp stays
					// set and the result is false, so a later call tries again.
					wordapp = null;
					quitWordSpellCheckRet = true;
				}
				catch (Exception)
				{
                    quitWordSpellCheckRet = false;
				}
			}
			return quitWordSpellCheckRet;
		}
		
		/// <summary>
		/// Looks for a language whose local name equals dictionaryLanguage and that has a spelling
		/// or grammar dictionary; returns true at the first match.
		/// </summary>
		public bool HasDictionary(string dictionaryLanguage)
		{
			bool hasDictionaryRet = default(bool);
			if (wordapp == null)
			{
                hasDictionaryRet = false;
            }
			else
			{
				object collLanguages = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(wordapp, null, "Languages", new object[] {}, null, null, null));
				foreach (object objLanguage in (System.Collections.IEnumerable)collLanguages)
				{
					// Equals compares the full local name, case included, with no trimming. The
					// non-short-circuit & evaluates both dictionary lookups, and the language
					// counts when at least one of them is non-null.
					if (Conversions.ToBoolean(NewLateBinding.LateGet(objLanguage, null, "NameLocal", new object[] {}, null, null, null).Equals(dictionaryLanguage)) && !(NewLateBinding.LateGet(objLanguage, null, "ActiveSpellingDictionary", new object[] {}, null, null, null) == null & NewLateBinding.LateGet(objLanguage, null, "ActiveGrammarDictionary", new object[] {}, null, null, null) == null))
					{
                        hasDictionaryRet = true;
						return hasDictionaryRet;
					}
				}
                hasDictionaryRet = false;
			}
			return hasDictionaryRet;
		}
		
		/// <summary>
		/// Matches languages by their numeric ID modulo 256 and returns the full ID of the first
		/// that has a spelling or grammar dictionary. Returns 0 when none does or Word is not
		/// running.
		/// </summary>
		public int HasDictionaryID(string dictionaryID)
		{
			int hasDictionaryIDRet = default(int);
			if (wordapp == null)
			{
                hasDictionaryIDRet = 0;
            }
			else
			{
				// dictionaryID must parse as an integer or int.Parse throws. Only the value modulo
				// 256 is compared, so 1033 and 2057 both give 9 and match the same languages, and
				// the first such language in Word's collection wins.
				int wantedLowByte = int.Parse(dictionaryID) % 256;
				object collLanguages = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(wordapp, null, "Languages", new object[] {}, null, null, null));
				foreach (object objLanguage in (System.Collections.IEnumerable)collLanguages)
				{
					int languageLowByte = int.Parse(NewLateBinding.LateGet(objLanguage, null, "ID", new object[] {}, null, null, null).ToString()) % 256;
					if (wantedLowByte == languageLowByte && !(NewLateBinding.LateGet(objLanguage, null, "ActiveSpellingDictionary", new object[] {}, null, null, null) == null & NewLateBinding.LateGet(objLanguage, null, "ActiveGrammarDictionary", new object[] {}, null, null, null) == null))
					{
                        hasDictionaryIDRet = int.Parse(NewLateBinding.LateGet(objLanguage, null, "ID", new object[] {}, null, null, null).ToString());
                        return hasDictionaryIDRet;
					}
				}
                hasDictionaryIDRet = 0;
			}
			return hasDictionaryIDRet;
		}

		/// <summary>
		/// Returns false when Word reports an error in wordToCheck and true otherwise. It also
		/// returns true when Word is not running or has no open document, so true alone does not
		/// prove a check ran.
		/// </summary>
		public bool CheckSpelling(string wordToCheck, string dictionaryLanguage, bool checkGrammar)
		{
			bool checkSpellingRet = default(bool);
			if (wordapp == null)
			{
                checkSpellingRet = true;
			}
			else
			{
				if (Operators.ConditionalCompareObjectGreater(NewLateBinding.LateGet(NewLateBinding.LateGet(wordapp, null, "Documents", new object[] {}, null, null, null), null, "Count", new object[] {}, null, null, null), 0, false))
				{
					object doc = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(wordapp, null, "Documents", new object[] {1}, null, null, null));
					object vCont = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(doc, null, "Content", new object[] {}, null, null, null));
					// InsertAfter is called with copy-back enabled, so if Word hands the argument
					// back changed, wordToCheck takes that value.
					object[] insertArgs = new object[] { wordToCheck };
					bool[] insertCopyBack = new bool[] { true };
                    NewLateBinding.LateCall(vCont, null, "InsertAfter", insertArgs, null, null, insertCopyBack, true);
					if (insertCopyBack[0])
					{
						wordToCheck = (string) Conversions.ChangeType(RuntimeHelpers.GetObjectValue(insertArgs[0]), typeof(string));
					}
					object vrng = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(doc, null, "Content", new object[] {}, null, null, null));
					// Setting Text replaces the whole content, including the text just inserted,
					// so only wordToCheck is checked. Language and proofing are set afterwards so
					// they apply to the new text.
					NewLateBinding.LateSet(vrng, null, "Text", new object[] {wordToCheck}, null, null);
					NewLateBinding.LateSet(vrng, null, "LanguageID", new object[] {dictionaryLanguage}, null, null);
					NewLateBinding.LateSet(vrng, null, "NoProofing", new object[] {false}, null, null);
					object spellingErrors = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(vrng, null, "SpellingErrors", new object[] {}, null, null, null));
					// With checkGrammar set, a grammar error alone also gives false; spelling and
					// grammar counts of 0 give true.
					if (checkGrammar)
					{
						var grammarErrors = Conversions.ToInteger(NewLateBinding.LateGet(RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(vrng, null, "GrammaticalErrors", new object[] {}, null, null, null)), null, "Count", new object[] {}, null, null, null));
						if (Conversions.ToBoolean(Operators.OrObject(Operators.CompareObjectGreater(NewLateBinding.LateGet(spellingErrors, null, "Count", new object[] {}, null, null, null), 0, false), (grammarErrors > 0))))
						{
                            checkSpellingRet = false;
						}
						else if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(spellingErrors, null, "Count", new object[] {}, null, null, null), 0, false))
						{
                            checkSpellingRet = true;
						}
					}
					else if (Operators.ConditionalCompareObjectGreater(NewLateBinding.LateGet(spellingErrors, null, "Count", new object[] {}, null, null, null), 0, false))
					{
						checkSpellingRet = false;
					}
					else
					{
                        checkSpellingRet = true;
					}
				}
				else
				{
					// No document open: nothing can be checked.
					checkSpellingRet = true;
				}
			}
			return checkSpellingRet;
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;

namespace CylaDor
{
	/// <summary>
	/// Converts PO files to tagged HTML files and back.
	/// </summary>
	class PO_converter
	{
		private ArrayList	replacedTags2		 = new ArrayList();      
		ArrayList	replacedTagsReturn	 = new ArrayList();

		
		/// <summary>
		/// Each line is "search&lt;TAB&gt;replacement"; lines without a tab are skipped later. The
		/// ini file wins over the built-in defaults.
		/// </summary>
		private void initializeTagArray()
		{
			///////////////////////////////////////////////////////////////////////////////////////////////////////
			//usually this function just loads the file with the list of protected tags/characters into an array
			//this is done in a function to ensure that the file only have to be loaded once at first execution
			//subsequent call will check if the array has elements and if not ,it'll run the file in first.
			//since the array is protected it'll only get reinitialized when a new instance of the object is loaded
			//or the array is explicitly reset.
			///////////////////////////////////////////////////////////////////////////////////////////////////////

			//allow for easy centralized replacement
			//format is strText<separator>replacetext
			string	sTagfileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+@"\protectedTags.ini";

			if(File.Exists(sTagfileName))
			{
				StreamReader sr = new StreamReader(sTagfileName);

				while(!sr.EndOfStream)
				{
					string sLine = sr.ReadLine();

					// Blank lines and lines without a tab are stored as they are and ignored by
					// the callers.
					replacedTags2.Add(sLine);
				}

				sr.Close();
				sr.Dispose();
			}
			else //inline hardcoded standard
			{
				// The built-in "<script " entry keeps its trailing space in the replacement, so the
				// return table's "<catalyst_script" gives back "<script " with its attributes.
				replacedTags2.Add("<script \t<catalyst_script ");
				replacedTags2.Add("[<\t[CAT&lt;");
				replacedTags2.Add(">,]\t&gt;CAT,]");		
			}
		}

		/// <summary>
		/// Loads the table used by undoReplaceTags; it reads the same file but keeps its own list
		/// so each direction loads lazily.
		/// </summary>
		private void initializeReturnTagArray()
		{
			///////////////////////////////////////////////////////////////////////////////////////////////////////
			//usually this function just loads the file with the list of protected tags/characters into an array
			//this is done in a function to ensure that the file only have to be loaded once at first execution
			//subsequent call will check if the array has elements and if not ,it'll run the file in first.
			//since the array is protected it'll only get reinitialized when a new instance of the object is loaded
			//or the array is explicitly reset.
			///////////////////////////////////////////////////////////////////////////////////////////////////////

			//allow for easy centralized replacement
			//format is strText<separator>replacetext
			string	sTagfileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+@"\protectedTags.ini";

			if(File.Exists(sTagfileName))
			{
				StreamReader sr = new StreamReader(sTagfileName);

				while(!sr.EndOfStream)
				{
					string sLine = sr.ReadLine();

					replacedTagsReturn.Add(sLine);
				}

				sr.Close();
				sr.Dispose();
			}
			else //inline hardcoded standard
			{
				replacedTagsReturn.Add("<script\t<catalyst_script");
				replacedTagsReturn.Add("[<\t[CAT&lt;");
				replacedTagsReturn.Add(">,]\t&gt;CAT,]");
			}
		}

		/// <summary>
		/// Order matters: "&amp;" first so entities produced later are not escaped again, then
		/// "&lt;" and "&gt;", then the tag-reassembly regex, then everything else.
		/// </summary>
		private string replaceTags(string inputString)
		{
			if(inputString == "")
				return "";
			else
			{
				//this process must start out running ampersand replacements separately
				//this is because they often occur in pairs separated by text strings of varied lengths
				//and therefore require more precise processing.
				//this is done over the text of the entire paragraph.
			
				string returnValue = inputString;

				if(replacedTags2.Count==0)
				{
					//Load the replacement strings from the ini file
					initializeTagArray();
				}


				//allow for easy centralized replacement
				//format is strText<separator>replacetext
				char[] delimiters = new char[] { '\t' };

				//Grab the ampersand replacements, if they exist
				foreach(string t in replacedTags2)
				{
					string[]	strSplit = t.Split(delimiters);

					if(strSplit.Length>=2)
					{
						if(strSplit[0] == "&")
						{
							returnValue = returnValue.Replace(strSplit[0], strSplit[1]);
							// Only the first "&" entry is applied; a second one in the file would
							// have no effect.
							break;
						}
					}
				}

				//Do the standard replacements
				foreach(string t in replacedTags2)
				{
					string[]	strSplit = t.Split(delimiters);

					if(strSplit.Length>=2)
					{
						if(strSplit[0] == "<" || strSplit[0]==">")
						{
							returnValue = returnValue.Replace(strSplit[0], strSplit[1]);
						}//if(strSplit[0] == "<" || strSplit[0]==">")
					}//if(strSplit.Length>=2)
				}


				//to allow for fragmented tag pairs,
				//reassemble them again before the last step.
				Regex	rExpr = new Regex(@"</ +([^ >]+) *>");
				// Example: "</ b >" becomes "</b>", so a closing tag broken by spaces still
				// matches the later replacements.
				returnValue = rExpr.Replace( returnValue, "</$1>" );


				//Now run the remainder of the substitutions

				foreach(string t in replacedTags2)
				{
					string[]	strSplit = t.Split(delimiters);

					if(strSplit.Length>=2)
					{
						if( strSplit[0] != "<" && strSplit[0]!=">" && strSplit[0] != "&")
						{
							returnValue = returnValue.Replace(strSplit[0], strSplit[1]);
						}
					}//if(strSplit.Length>=2)
				}

				return returnValue;
			}//else if(inputString == "")
		}

		/// <summary>
		/// Applies every pair in reverse, replacement back to search text, in file order; an empty
		/// string returns unchanged.
		/// </summary>
		private string undoReplaceTags(string inputString)
		{
			string returnValue = inputString;

			if(replacedTagsReturn.Count==0)
			{
				//Load the replacement strings from the ini file
				initializeReturnTagArray();
			}
				
			//allow for easy centralized replacement
			//format is strText<separator>replacetext
			
			foreach(string temp in replacedTagsReturn)
			{
				string[] sVals;
				
				char[] delimiters = new char[] { '\t' };
						
				sVals = temp.Split(delimiters);

				if(sVals.Length >= 2)
				{
					// Reverse order is not enforced, so entries whose replacement texts overlap
					// can interfere with one another.
					returnValue = returnValue.Replace(sVals[1] , sVals[0]);
				}
			}//foreach(string temp in replacedTagsReturn)

			return returnValue;
		}

		/// <summary>
		/// Returns one of comment, source, newsource, target, newtarget or blank. A second msgid or
		/// msgstr directly after the same type starts a new plural entry (newsource or newtarget);
		/// any other line continues the previous type.
		/// </summary>
		private string DefineLineType(string currentLine, string previousType)
		{
			//////////////////////////////////////////////////////////////////////////////////
			//This function determines the type of the current line.
			//In order to determine where an extract format string begins and ends
			//we have to know whether the line contains more target language 
			//or is a new source block, some sort of comment or a blank line
			//////////////////////////////////////////////////////////////////////////////////
			

			string returnType = currentLine;
			int strLen = returnType.Length;
			if(strLen > 0)
			{
				// Lines of one or two characters cannot carry a keyword and keep the previous
				// type.
				if(strLen > 2)
				{
					string tempString = returnType.Substring(0,2);

					switch(tempString)
					{
						case @"#:":
							return "comment";
						case @"#.":
							return "comment";
						case @"#,":
							return "comment";
						case @"#~":
							return "comment";

						case "ms":
							// Needs more than five characters so Substring(0,5) cannot run past
							// the end.
							if(strLen > 5)//msgid
							{
								switch(returnType.Substring(0,5))
								{
									// "msgst" covers both msgstr and msgstr[n].
									case "msgst":
										if(previousType=="target")
											return "newtarget";
										else
											return "target";
									case "msgid":
										if(previousType == "source")
											return "newsource";
										else
											return "source";
									default:
										return previousType;
								}
							}
							else if(strLen > 4)//msgstr
							{
								return previousType;
							}
							return previousType;
						default:
							// A continuation line after newtarget or newsource falls back to plain
							// target or source, so the next msgstr or msgid is again seen as a new
							// plural entry.
							if(previousType=="newtarget")
								return "target";
							else 
							{
								if(previousType=="newsource")
									return "source";
								else 
									return previousType;
							}
					}

				}
				//If the string is not long enough to contain a valid string it can't be anything else then
				//a string following the source or target segment, so it falls under the same
				//group.
				else return previousType;
			}//if(strLen > 0)
			else return "blank";
		}

		private string cleanupText(string inputLine)
		{
			// Keeps the text between the first and last double quote; a line without quotes makes
			// LastIndexOf return -1 and Substring throws.
			string cleanInput = inputLine.Substring(0, inputLine.LastIndexOf("\""));
			return cleanInput.Substring(cleanInput.IndexOf("\"")+1);
		}

		/// <summary>
		/// Builds the source and target HTML for one PO entry. Returns [source, target]. Counter is
		/// the running CAT id across the whole file and is advanced once per emitted segment.
		/// </summary>
		private string [] createStringBlocks(string comment, List<string> sources, List<string> targets, int id, int sourceCount, int targetCount, bool hasComment, ref int Counter)
		{
			string returnSource = "";
			string returnTarget = "";
			string segment = "CATID_";

			//determine the biggest count and then walk through the arrays
			//if the smaller count is used, just repeat the last entries until the counts are equal again.
			int maxCount = sourceCount;
			
			if(sourceCount < targetCount)
				maxCount = targetCount;


			// With one segment the DIV id is the bare "CATID"; with plurals it is "CATID_<index>",
			// which ConvertPOHTMLFile turns back into msgstr[index].
			if(maxCount == 1)
			{
				//Single target or source line per entry
				string strTemp1 = replaceTags(sources[0]);
				returnSource  += "<CAT id='"+Counter.ToString()+"'>"+
					"<DIV id='CATID'>"+strTemp1+"</DIV></CAT>\n";
				if(targets.Count == 1)//if there's a single entry
				{
					string strTemp = replaceTags(targets[0]);
					returnTarget += "<CAT id='"+Counter.ToString()+"'>"+
						"<DIV id='CATID'>"+strTemp+"</DIV></CAT>\n";
				}
				else//if there's no target text
				{
					returnTarget +="<CAT id='"+Counter.ToString()+"'>"+
						"<DIV id='CATID'></DIV></CAT>\n";

				}
				Counter++;
			}//if(maxCount == 1)
			else//if there's multiple source segments
			{
				for(int i = 0; i < maxCount; i++)
				{
					
					int sourceTag = i;
					int targetTag = i;

					// When one side has fewer plural forms, its last entry repeats. For example, 1
					// msgid and 3 msgstr give sources index 0,0,0 and targets 0,1,2.
					if(sourceTag >= sources.Count)
					{
						sourceTag = sources.Count - 1;
					}
					
					if(targetTag >= targets.Count)
					{
						targetTag = targets.Count -1;
					}



					string strTemp1 = replaceTags(sources[sourceTag]);
					returnSource += "<CAT id='"+Counter.ToString()+"'>"+
						"<DIV id='"+segment+i.ToString()+"'>"+strTemp1+"</DIV></CAT>\n";
					// targetTag is -1 only when the targets list is empty, which produces an empty
					// DIV.
					if(targetTag >= 0)
					{
						string strTemp = replaceTags(targets[targetTag]);
						returnTarget += "<CAT id='"+Counter.ToString()+"'>"+
							"<DIV id='"+segment+i.ToString()+"'>"+strTemp+"</DIV></CAT>\n";
					}
					else  
					{
						returnTarget +="<CAT id='"+Counter.ToString()+"'>"+
							"<DIV id='"+segment+i.ToString()+"'></DIV></CAT>\n";

					}
					Counter++;
				}//for
			}//else if(maxCount == 1)
			



			if(comment.Length > 0 )
			{
				if(comment[comment.Length-1] != '\n')//make sure there's a line break on the comment
				{
					comment += "\n";
				}
			}

			// For the first entry with an empty msgid (the PO header), the target HTML replaces
			// the source part inside an open comment, so the header stays hidden in the HTML.
			if(id==1)	//if this is the first block
			{
				if(sources[0] == "")
				{
					returnSource = "<!--CATALYST\n"+comment+returnTarget;
					returnTarget = "<!--CATALYST\n"+comment+returnTarget;
				}
				else//create the open and close comment tags 
				{
					// PO text is wrapped in HTML comments. Each block closes the comment opened by
					// the previous one, and leaves a new one open for the next.
					returnSource = comment+"//CATALYST-->\n"+returnSource+"<!--CATALYST\n";
					returnTarget = comment+"//CATALYST-->\n"+returnTarget+"<!--CATALYST\n";
				}
			}
			else//create the open and close comment tags
			{
				returnSource = comment+"//CATALYST-->\n"+returnSource+"<!--CATALYST\n";
				returnTarget = comment+"//CATALYST-->\n"+returnTarget+"<!--CATALYST\n";
			}
			//return the results
			string[] results = new string[2];
			results[0] = returnSource;
			results[1] = returnTarget;

			return results;
		}

		private string ReadEncoding(string pofileLine)
		{
			//This function reads the encoding from the po file header
			//The po header records the charset in a tag at the end of the line. as you can see below.
			//"Content-Type: text/plain; charset=UTF-8;\n"

			string encoding = pofileLine.Substring( pofileLine.LastIndexOf( "=" ) +1 );
			// Drops the last three characters, the escaped newline and closing quote. For example,
			// "charset=UTF-8\n\"" gives "UTF-8"; a trailing ';' as in the example above would stay
			// in the result and miss every case.
			encoding = encoding.Substring(0, encoding.Length - 3);

			return encoding;

		}

		private Encoding ConvertEncoding(string charset)
		{
			//The po header records the charset in a tag at the end of the line. as you can see below.
			//"Content-Type: text/plain; charset=UTF-8;\n"
			//If it cannot recognize it, it defaults to UTF8

			Encoding returnValue;

			// Each listed legacy charset maps to its own code page; those the framework has no
			// encoding for fall back to the system ANSI code page. Anything unknown, including an
			// empty header, reads as UTF-8.
			switch ( charset.ToUpper() )
			{
				case "ASCII":
					returnValue = Encoding.GetEncoding(20127);
					break;
				case "ISO-8859-1":
					returnValue = Encoding.GetEncoding(28591);
					break;
				case "ISO-8859-2":
					returnValue = Encoding.GetEncoding(28592);
					break;
				case "ISO-8859-3":
					returnValue = Encoding.GetEncoding(28593);
					break;
				case "ISO-8859-4":
					returnValue = Encoding.GetEncoding(28594);
					break;
				case "ISO-8859-5":
					returnValue = Encoding.GetEncoding(28595);
					break;
				case "ISO-8859-6":
					returnValue = Encoding.GetEncoding(28596);
					break;
				case "ISO-8859-7":
					returnValue = Encoding.GetEncoding(28597);
					break;
				case "ISO-8859-8":
					returnValue = Encoding.GetEncoding(28598);
					break;
				case "ISO-8859-9":
					returnValue = Encoding.GetEncoding(28599);
					break;
				case "ISO-8859-13":
					returnValue = Encoding.Default;
					break;
				case "ISO-8859-14":
					returnValue = Encoding.Default;
					break;
				case "ISO-8859-15":
					returnValue = Encoding.GetEncoding(28605);
					break;
				case "KOI8-R":
					returnValue = Encoding.GetEncoding(20866);
					break;
				case "KOI8-U":
					returnValue = Encoding.GetEncoding(21866);
					break;
				case "KOI8-T":
					returnValue = Encoding.Default;
					break;
				case "CP850":
					returnValue = Encoding.GetEncoding(850);
					break;
				case "CP866":
					returnValue = Encoding.GetEncoding(866);
					break;
				case "CP874":
					returnValue = Encoding.GetEncoding(874);
					break;
				case "CP932":
					returnValue = Encoding.GetEncoding(932);
					break;
				case "CP949":
					returnValue = Encoding.GetEncoding(949);
					break;
				case "CP950":
					returnValue = Encoding.GetEncoding(950);
					break;
				case "CP1250":
					returnValue = Encoding.GetEncoding(1250);
					break;
				case "CP1251":
					returnValue = Encoding.GetEncoding(1251);
					break;
				case "CP1252":
					returnValue = Encoding.GetEncoding(1252);
					break;
				case "CP1253":
					returnValue = Encoding.GetEncoding(1253);
					break;
				case "CP1254":
					returnValue = Encoding.GetEncoding(1254);
					break;
				case "CP1255":
					returnValue = Encoding.GetEncoding(1255);
					break;
				case "CP1256":
					returnValue = Encoding.GetEncoding(1256);
					break;
				case "CP1257":
					returnValue = Encoding.GetEncoding(1257);
					break;
				case "GB2312":
					returnValue = Encoding.GetEncoding(936);
					break;
				case "EUC-JP":
					returnValue = Encoding.GetEncoding(51932);
					break;
				case "EUC-KR":
					returnValue = Encoding.GetEncoding(51949);
					break;
				case "EUC-TW":
					returnValue = Encoding.Default;
					break;
				case "BIG5":
					returnValue = Encoding.GetEncoding(950);
					break;
				case "BIG5-HKSCS":
					returnValue = Encoding.GetEncoding(950);
					break;
				case "GBK":
					returnValue = Encoding.GetEncoding(936);
					break;
				case "GB18030":
					returnValue = Encoding.GetEncoding(54936);
					break;
				case "SHIFT_JIS":
					returnValue = Encoding.GetEncoding(932);
					break;
				case "JOHAB":
					returnValue = Encoding.Default;
					break;
				case "TIS-620":
					returnValue = Encoding.GetEncoding(874);
					break;
				case "VISCII":
					returnValue = Encoding.Default;
					break;
				case "GEORGIAN-PS":
					returnValue = Encoding.Default;
					break;
				case "UTF-8":
					returnValue = Encoding.UTF8;
					break;
				default:
					returnValue = Encoding.UTF8;
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// lineWidth is not read; 80 is fixed. The output starts with 'msgstr ""' and continues in
		/// quoted chunks of at most 80 characters, split at the last space, '/' or '&gt;' and
		/// ending with the opening quote of the fragment.
		/// </summary>
		private string FormatLine(string inputLine, int lineWidth)
		{
			//this function appends line breaks to the msgstr that are natively recognized by the
			//po files. with exception for the first msgstr line, however, it does not implement comment type
			//indentations for the following lines.
			
			string returnString = inputLine.Substring(0,inputLine.IndexOf("\""));
			returnString+= "\"\"\n"; 
			
			string currentFragment = inputLine.Substring(inputLine.IndexOf("\"")+1);

			//get the first n characters
			while (currentFragment.Length >80)
			{
				string headerString = currentFragment.Substring(0,80);



				// The keys are positions, so the loop below leaves the terminator with the
				// greatest position, and LastIndexOf then finds that same spot again.
				SortedList<int,string> terminators = new SortedList<int,string>();
				int	firstSpace = headerString.LastIndexOf(" ");
				if(firstSpace != -1)
				{
					terminators.Add(firstSpace , " ");
				}

				int firstBackSlash = headerString.LastIndexOf( "/" );
				if(firstBackSlash != -1)
				{
					terminators.Add(firstBackSlash , "/");
				}

				int firstTag = headerString.LastIndexOf(">");
				if(firstTag != -1)
				{
					terminators.Add(firstTag , ">");
				}
				int	lastPosition;

				if(terminators.Count == 0)
				{
					// If nothing can break the line, it is cut hard after 80 characters (index 79
					// inclusive).
					lastPosition = 79;
				}
				else
				{
					string terminator = "";
					foreach(KeyValuePair<int,string> value in terminators)
					{
						terminator = value.Value;

					}//foreach(KeyValuePair<int,string> value in terminators)
					lastPosition = headerString.LastIndexOf(terminator);
				}//if(terminators.Count == 0)
				int	returnPos = headerString.IndexOf( "\\n" );

				//this line inserts additional returns in order to deal with the \n literal strings
				//seen in the po file's msgstr blocks.
				//the the return position is less then 80 then it's a candidate for line wrap, otherwise it's not.

				if (returnPos > 0 && returnPos < 79 )
				{
					// An escaped "\n" before column 79 takes precedence; the +1 puts the cut after
					// the 'n'.
					lastPosition =  returnPos + 1;
				}
				
				returnString += "\""+currentFragment.Substring(0,lastPosition+1)+"\"\n";

				//lose the tail end that we just added.
				currentFragment = currentFragment.Substring(lastPosition+1);
			}//while (currentFragment.Length >80)

			// Text left after wrapping is still split after each literal "\n", as gettext tools
			// usually do.
			while( currentFragment.IndexOf("\\n") > -1 )
			{
				int returnPos = currentFragment.IndexOf("\\n") + 1;
				returnString += "\"" + currentFragment.Substring( 0, returnPos + 1 ) + "\"\n";
				//lose the tail end that we just added.
				currentFragment = currentFragment.Substring(returnPos+1);
			}




			if( currentFragment != "" && currentFragment != "\"" )
			{
				// No quote is added here, because the fragment already ends with the quote of the
				// original line.
				returnString += "\""+currentFragment+"\n";
			}

			
			return returnString;
		}

		/// <summary>
		/// First pass: finds the charset and whether "#:" or "#~" appears. Second pass: decodes
		/// with that charset, groups msgid/msgstr lines into entries and emits paired source/target
		/// HTML.
		/// </summary>
		public string ConvertPOFile(string pofilePath )
		{
			int comment_count= 0;
			StreamReader readPoFile = new StreamReader( pofilePath );
			string encoding = "";
			bool hasComment = false;
			bool isMid = true;

			while (!readPoFile.EndOfStream)
			{
				string currentLine = readPoFile.ReadLine();
				if(currentLine.IndexOf("Content-Type")!= -1)
				{
					encoding = ReadEncoding(currentLine);
				}
				if(currentLine.IndexOf("#:")!= -1)
				{
					hasComment = true;
				}
				if(currentLine.IndexOf("#~")!= -1)
				{
					hasComment = true;
				}
			}
			readPoFile.Close();
			readPoFile.Dispose();





			int sourceCount = 0, targetCount = 0;
			int multiple = 0;
			Encoding convertedEncoding = ConvertEncoding(encoding);
			StreamReader poFileReader = new StreamReader(pofilePath, convertedEncoding);
			string returnString = "";
			string returnString2 = "";
			string typeBlock = "comment";
			string headerString = "";

			string segmentString = "";

			string oldhdString = "";


			List<string> sourceStrings = new List<string>();
			List<string> targetStrings = new List<string>();

			bool	gotSource = false;
			bool	gotTarget = false;
			bool	bEndBlock = false;
			int		beginID = 0;
			bool	bGotBlank = false;

			while(!poFileReader.EndOfStream)
			{
				string currentLine = poFileReader.ReadLine();
				beginID++;
				string returnedType = DefineLineType(currentLine, typeBlock);
				string cleanInput = "";

				switch (returnedType)
				{
					case "comment":
						returnString += currentLine+"\n";
						returnString2 += currentLine+"\n";
						break;
					case "source":
					{
						// A msgid after a target marks the end of the previous entry, even without
						// a blank line between them. oldhdString keeps that entry's header,
						// because headerString now starts the new one.
						if( gotTarget )
						{
							isMid = false;
							segmentString = segmentString.Trim();
							if(segmentString != "" )
							{
								targetStrings.Add(segmentString);
								segmentString = "";
							}
							oldhdString = headerString;
							gotTarget = false;
							bEndBlock = true;
							headerString = currentLine+"\n";
							cleanInput = cleanupText(currentLine);
							segmentString = cleanInput; 
						}
						else
						{
							headerString = headerString + currentLine+"\n";
							cleanInput = cleanupText(currentLine);
							segmentString += cleanInput;
						}//if(!gotTarget)
						if(typeBlock != "source" && typeBlock != "newsource")
						{
							sourceCount = 1;
						}
						gotSource = true;
						break;
					}
					case "newsource":
						sourceCount++;
						if(gotSource)
						{
							sourceStrings.Add(segmentString);
							segmentString = "";
						}
						headerString = headerString + currentLine+"\n";
						cleanInput = cleanupText(currentLine);
						segmentString += cleanInput;
						break;

					case "target":
					{
						if(currentLine.IndexOf("Content-Type") != -1)
						{
							// The header is rewritten to declare UTF-8, because the HTML and the
							// rebuilt PO are written as UTF-8.
							currentLine = "\"Content-Type: text/plain; charset=UTF-8\\n\"";
						}

						if(typeBlock != "target" && typeBlock != "newtarget")
						{
							targetCount = 1;
						}


						if(gotSource)
						{
							sourceStrings.Add(segmentString);
							segmentString = "";
							gotSource = false;
						}
						gotTarget = true;
						
						cleanInput = cleanupText(currentLine);
						segmentString += cleanInput;
						break;
					}
					case "newtarget":
					{
						if(currentLine.IndexOf("Content-Type") != -1)
						{
							currentLine = "\"Content-Type: text/plain; charset=UTF-8\\n\"";
						}

						targetCount ++;
						if(gotTarget)
						{
							targetStrings.Add(segmentString);
							segmentString = "";
						
						}
						// Stored as "target" so that the next msgstr[n] counts as newtarget again.
						returnedType = "target";
						gotTarget = true;
						cleanInput = cleanupText(currentLine);
						segmentString += cleanInput;
						break;
					}
					case "blank":
						if(gotTarget)
						{
							targetStrings.Add(segmentString);
							segmentString = "";
							gotTarget = false;
							bEndBlock = true;
							bGotBlank = true;
						}
						else
						{
							returnString += currentLine+"\n";
							returnString2 += currentLine+"\n";
						}
						break;
					default:
						break;
				}
				typeBlock = returnedType;

				if(bEndBlock)
				{
					comment_count++;

					string[] Results = new string[2];

					// isMid is false only for an entry that the next msgid ended without a blank
					// line; its header was saved in oldhdString.
					if( isMid )
					{
						Results = createStringBlocks(headerString, sourceStrings, targetStrings, comment_count, sourceCount, targetCount, hasComment, ref multiple);
					}
					else
					{
						Results = createStringBlocks(oldhdString, sourceStrings, targetStrings, comment_count, sourceCount, targetCount, hasComment, ref multiple);
					}
					returnString+= Results[0];
					returnString2+= Results[1];

					if( bGotBlank )
					{
						returnString+= currentLine+"\n";
						returnString2+= currentLine+"\n";
					}


					//reset the flags; a msgid that ended the entry has already started the next
					//header.
					if( isMid )
					{
						headerString = currentLine;
					}
					isMid = true;
					bGotBlank = false;
					bEndBlock = false;
					sourceStrings.Clear();
					targetStrings.Clear();
				}
			}//while(!poFileReader.EndOfStream)

			poFileReader.Close();

			if(gotTarget)
			{
				targetStrings.Add(segmentString);
				segmentString = "";
			}

			// Flushes the final entry when the file does not end with a blank line.
			if(sourceStrings.Count>0) //the last record is never processed by the while loop.
			{
				comment_count++;
				string[] Results = new string[2];
				Results = createStringBlocks(headerString, sourceStrings, targetStrings, comment_count, sourceCount, targetCount, hasComment, ref multiple);
				returnString+= Results[0];
				returnString2+= Results[1];

				bEndBlock = false;
				sourceStrings.Clear();
				targetStrings.Clear();
			}


			//close the last open comment block.
			returnString+="//CATALYST-->\n";
			returnString2+="//CATALYST-->\n";



			
			//if the start of this parsed file doesn't already have an opening comment just springboard
			//into one...
			if(returnString.Substring(0,4)!="<!--")
			{
				returnString = "<!--CATALYST\n" + returnString;
			}

			if(returnString2.Substring(0,4)!="<!--")
			{
				returnString2 = "<!--CATALYST\n" + returnString2;
			}

			// The true argument writes a UTF-8 byte-order mark on both HTML files.
			UTF8Encoding utf8Encoder = new UTF8Encoding( true ) ;


			// pofilePath + "html" turns "x.po" into "x.pohtml", which OnExtract recognises when
			// the file comes back.
			StreamWriter output_File = new StreamWriter(pofilePath+"html", false , utf8Encoder ) ;
			output_File.Write(returnString);
			output_File.Flush();
			output_File.Close();

			//create a copy of the file to be the target output file
			StreamWriter trans_File = new StreamWriter(pofilePath+".trans.html", false , utf8Encoder ) ;
			trans_File.Write(returnString2);
			trans_File.Flush();
			trans_File.Close();

			//the difference between the two is that the string values in the target file
			//are the target language strings.
			return pofilePath+"html";

		}


		/// <summary>
		/// Reverses ConvertPOFile: removes the comment markers, turns CAT/DIV wrappers back into
		/// msgstr lines, undoes the tag replacements in quoted text, then re-wraps long msgstr
		/// lines.
		/// </summary>
		public string ConvertPOHTMLFile(string sourcefilePath )
		{
			//an implicit assumption of this process is that it cannot run correctly on files loaded by other means
			//I-e. the input files cannot be loaded by text editors with encoding set to anything else but raw UTF8 output.
			//in addition, the input file cannot be copied and pasted into another text editor and then reinserted
			//the source not being loaded and the file being stored in UTF8 as would normally be indicated by the PageInput
			//header values  

			Encoding convertedEncoding = Encoding.UTF8;
			StreamReader poFileReader = new StreamReader(sourcefilePath , convertedEncoding);
			
			// read in the entire file.
			string strInputFile = poFileReader.ReadToEnd();
			poFileReader.Close();
			poFileReader.Dispose();
			// replace the contents of the flags...all of them
			strInputFile = strInputFile.Replace( "<!--CATALYST\n", "" );
			strInputFile = strInputFile.Replace( "//CATALYST-->\n", "" );
			// The id-less form is replaced before the regex, so both plain and numbered CAT
			// wrappers become msgstr.
			strInputFile = strInputFile.Replace( "<CAT><DIV id='CATID'>", "msgstr \"" );
			
			Regex rExpr = new Regex( @"<CAT id='[0-9]+'><DIV id='CATID'>" );
			string	strOut = rExpr.Replace( strInputFile, "msgstr \"" );
			// now we have to reconstitute the "string0/1" tags and replace them with the appropriate msgstr numbering
			strInputFile = strOut.Replace( "</DIV></CAT>\n", "\"\n" );
			rExpr = new Regex( @"<CAT><DIV id='CATID_([0-9]+)'>" );
			string repString = "msgstr[$1] \"";
			strOut = rExpr.Replace( strInputFile, repString );

			rExpr = new Regex( @"<CAT id='[0-9]+'><DIV id='CATID_([0-9]+)'>" );
			
			strInputFile = rExpr.Replace( strOut, repString );

			// fix open msgstr tags...
			strInputFile = strInputFile.Replace( "\"msgstr", "\"\nmsgstr" );
			strOut = "";

			string strLine;
			StringReader sr = new StringReader( strInputFile );

			bool	bGotMsgid = false;


			while( ( strLine = sr.ReadLine() ) != null )
			{
				// Trim's result is discarded, so leading whitespace still decides the branch
				// below.
				strLine.Trim();
				if( strLine.Length > 0 )
				{
					//skip comments.
					if( strLine[0] == '#' )
					{
						bGotMsgid = false;
						strOut += strLine +"\n";
					}
					else if( strLine[0] == '"' && strLine[strLine.Length - 1 ] == '"' )
					{
						// Continuation lines after msgid stay as they are; only msgstr text was
						// escaped on the way out.
						if( bGotMsgid )
						{
							strOut += strLine + "\n";
						}
						else
						{
							strOut += "\"";
							string strTemp = strLine.Substring( 1, strLine.Length -2 );
							if( strTemp.Length > 0 )
							{
								strOut += undoReplaceTags( strTemp );
							}
							strOut += "\"\n";
						}
					}

					else//this part operates after the lines have been segmented into chunks
					{
						// Substring(0,4) and (0,5) below throw on lines shorter than four or five
						// characters that start with neither '#' nor '"'.
						if(strLine.Substring(0,4)=="msgs" && strLine[strLine.Length - 1 ] == '\"')
						{
							bGotMsgid = false;
							int spot = strLine.IndexOf('\"');
							if (spot > 0 && spot != strLine.Length -1)
							{
								strOut += strLine.Substring(0,spot+1);
								int len = strLine.Length - 2 - spot;
								string strTemp = strLine.Substring( spot+1, len );
								if( strTemp.Length > 0 )
								{
									strOut += undoReplaceTags( strTemp );
								}
								
								strOut += "\"\n";

								
								continue;
							}

						}
						if(strLine.Substring(0,5)=="msgid")
						{
							bGotMsgid = true;
						}
						strOut += strLine +"\n";
					}
				}
				else
				{
					strOut += "\n";
				}
			}


			// The intermediate text is written to "<path>tmp" and read back line by line for
			// wrapping.
			StreamWriter output_File = new StreamWriter(sourcefilePath+"tmp" ) ;
			output_File.Write(strOut);
			output_File.Flush();
			output_File.Close();
			
			StreamReader readPoFile = new StreamReader(sourcefilePath+"tmp");


			string outputString = "";

			while (!readPoFile.EndOfStream)
			{
				string currentLine = readPoFile.ReadLine();
				string	trimLine = currentLine.Trim();
				
				
				// trimLine.Substring(0,6) throws if a line longer than 80 characters trims to
				// fewer than six.
				if( currentLine.Length > 80 && trimLine.Substring(0,6) == "msgstr")
				{
					string fmLine = FormatLine(currentLine, 80);
					outputString += fmLine;
				}
				else if(currentLine.Length > 5 && trimLine.Substring(0,1)=="<")
				{  
					// HTML lines remaining from the wrapper are dropped. A line of five characters
					// or fewer starting with '<' is kept.
					outputString += ""; 
				}
				
				else
				{  
					outputString += currentLine + "\n"; 
				}
				
			}

			UTF8Encoding utf8Encoder = new UTF8Encoding() ;

			// "x.pohtml" minus four characters gives "x.po". Any other input is written to
			// "<path>_final" and moved back over the original name after deletion.
			string outputFilePath = sourcefilePath.Substring(0, sourcefilePath.Length-4 );
							
			// only save out the tmp file if there's an html extension already
			//on the source file.
			string	inputExtension = sourcefilePath.Substring( sourcefilePath.LastIndexOf( "." ) + 1);

			bool	bItsTheLastStepOfFoursie = false;
			
			if(inputExtension == @"pohtml")
			{
				outputFilePath = sourcefilePath.Substring(0, sourcefilePath.Length-4 );
			}
			else
			{
				outputFilePath = sourcefilePath + "_final";
				bItsTheLastStepOfFoursie = true;
			}

			StreamWriter output_File2 = new StreamWriter(outputFilePath, false , utf8Encoder);

			// clean up any to-be-deleted stray empty lines at the beginning of the file
			if( outputString.Substring( 0, 1 ) == "\n" )
				outputString = outputString.Substring( 1 );
			output_File2.Write( outputString );
			output_File2.Flush();
			output_File2.Close();
			readPoFile.Close();
			readPoFile.Dispose();

			//Delete the original file
			//Renaming it back over the original file--theory for how to deal with the multiple output problems in 
			//the foursie process.
			File.Delete( sourcefilePath );
			File.Delete( sourcefilePath +"tmp" );

			if( bItsTheLastStepOfFoursie )
				File.Move( outputFilePath, sourcefilePath );

			return "Done";

		}




	}
}

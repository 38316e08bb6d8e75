using System;
using System.Collections;

using Infragistics.UltraChart.Resources;


namespace Infragistics.UltraChart.Core.Util
{
	public class LabelFormatter
	{
		#region Members

		#endregion Members

		/// <summary>
		/// used for formatting
		/// </summary>
		/// <param name="environment">Hashtable with variables to render</param>
		/// <param name="str">String to replace the &lt;xx:fmt&gt; key</param>
		/// <returns></returns>
		public static String replaceKeywords(Hashtable environment, String str)
		{
			int p = 0; // parses the str 
			int e = 0; // end of the keyword

			string render;
			string format;
			string fullkey = "";

			bool hasKeyword = false;

			// keep track of how many keyword/replacements we've done
			int numReplacements = 0;

			string retString = str; // String to return
			int l = 0;
			int x;


			while (str != null && ((p < str.Length - 1) && p > -1))
			{ // as long as there's a keyword and we haven't reached the end of the str

                render = "";
				format = "";
				hasKeyword = false;
				fullkey = "";

				// seek to the start of the KEYWORD
				p = str.IndexOf(DefaultConstants.TagStart, p);
				if (p > -1)
				{
					// see if there's an end tag...
					l = str.IndexOf(DefaultConstants.TagEnd, p+1);

					// if so, get out any nested lesser than symbols. This would be
					// for cases where an embedded lesser than symbol is used in
					// the string, but is not meant to set off a format key.
					x = str.IndexOf(DefaultConstants.TagStart, p+1);
					while (x > -1 && (x < l))
					{
						p = x;
						x = str.IndexOf(DefaultConstants.TagStart, p+1);
						l = str.IndexOf(DefaultConstants.TagEnd, p+1);
					}

					// check for a format attach
					e = str.IndexOf(DefaultConstants.FormatSeperater, p+1);
                    if (l < e)
                        e = -1;

					if (e > -1)
					{
						// found a format string
						render = str.Substring(p+1, e-p-1); // get the key to look up
						p = e;

						// save a copy of the keyword/format string to use our .Replace call with
						fullkey = fullkey + DefaultConstants.TagStart + render; // <xx gets appended to fullkey

	
						e = str.IndexOf(DefaultConstants.TagEnd, p+1); // look for the next end tag

						// we'll need this fullKeyword to do the .Replace call after we find the replacement value
						if (e > -1)
						{
							format = str.Substring(p+1, e-p-1);
							fullkey = fullkey + DefaultConstants.FormatSeperater + format + DefaultConstants.TagEnd;
							hasKeyword = true;
						}
						else
						{
							format = "";
						}
					}
					else
					{
						// if no format found, treat them as one 
						e = str.IndexOf(DefaultConstants.TagEnd, p+1);
						if (e > -1)
						{
							render = str.Substring(p+1, e-p-1);
							fullkey = fullkey + DefaultConstants.TagStart + render + DefaultConstants.TagEnd;
							hasKeyword = true;
						}
						else
						{
							render = "";
						}
					}
					p = e;
				}

				if (hasKeyword && render.Length > 0) 
				{ // we have valid stuff

                    render = render.Trim();
                    format = format.Trim();

					// get the replacement value
					Object o = environment[render];
					// put the keyword and format values in the hashtable so the developer
					// can have some extra info available for them to create more robust strings
					// in their render calls
					environment["RENDER_KEYWORD"] = render;
					environment["RENDER_FORMAT"] = format;

					// if the keyword is an integer, then there can never be a float value
					if (format.ToLower().IndexOf('d') > -1 || format.ToLower().IndexOf('x') > -1)
					{
						if ((o is float) || (o is double))
						{
							double truncated = Math.Truncate(Convert.ToDouble(o));
							if (truncated >= int.MinValue && truncated <= int.MaxValue)
								o = (int)truncated;
							else
								o = (long)truncated;
						}
					}					

					if (o != null)
					{
						if (format.Length > 0)
						{
							if (o is IRenderLabel)
							{ 
								retString = retString.Replace(fullkey, ((IRenderLabel)o).ToString(environment));
								numReplacements++;
							}
							else if (o is string)
							{
								retString = retString.Replace(fullkey, ((string)o).ToString());
								numReplacements++;
							}
							else if (o is int)
							{
								retString = retString.Replace(fullkey, ((int)o).ToString(format));
								numReplacements++;
							} 
							else if (o is long)
							{
								retString = retString.Replace(fullkey, ((long)o).ToString(format));
								numReplacements++;
							}
							else if (o is System.Single)
							{
								retString = retString.Replace(fullkey, ((float)o).ToString(format));									
								numReplacements++;
							}
							else if (o is System.Double)
							{
								retString = retString.Replace(fullkey, ((double)o).ToString(format));
								numReplacements++;
							}
							else if (o is System.DateTime)
							{
								retString = retString.Replace(fullkey, ((DateTime)o).ToString(format));
								numReplacements++;
							}
							else if (o is System.Int16)
							{
								retString = retString.Replace(fullkey, ((Int16)o).ToString(format));								
								numReplacements++;
							}
						}
						else
						{
							if (o is IRenderLabel)
							{
								retString = retString.Replace(fullkey, ((IRenderLabel)o).ToString(environment));
							}
							retString = retString.Replace(fullkey, o.ToString());
							numReplacements++;
						}
					}
				}
			}

			if (numReplacements < 1) 
				return str;
			else
				return retString;

		}
	}
}

/*
 * Loads UI elements from XAML files and caches each one by its exact file name string, so a file
 * is read and parsed only on its first request. Later requests for that name return the same
 * element instance.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using System.IO;

namespace MinnesotaWhist
{
	public class XamlLoader
	{
		static Dictionary<string, UIElement> g_dictUIElements;
		static XamlLoader()
		{
			g_dictUIElements = new Dictionary<string, UIElement>();
		}

		public static UIElement LoadXaml(string sFilename)
		{
			if (g_dictUIElements.ContainsKey(sFilename))
			{
				// Every caller shares this one instance, and WPF lets an element sit in only one
				// parent at a time.
				return g_dictUIElements[sFilename];
			}
			else
			{
				// A missing or unreadable file throws here and nothing is cached, so the next call
				// tries again.
				using (FileStream oFile = new FileStream(sFilename, FileMode.Open))
				{
					UIElement oElement = (UIElement)XamlReader.Load(oFile);
					g_dictUIElements[sFilename] = oElement;
					return oElement;
				}
			}
		}
	}
}

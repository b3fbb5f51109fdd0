/*
 * Switches the current thread's culture and UI culture to the one named by App.GetLang(), and
 * restores the cultures the thread had when the object was built. Construct the object first, then
 * call SetCurCultureLira, and later SetCurCultureRevit; the finalizer also calls
 * SetCurCultureRevit.
 */
namespace RalriZo
{
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using System.Globalization;

	using Autodesk.Revit;
	using Autodesk.Revit.DB;
	using Autodesk.Revit.UI;
	using Autodesk.Revit.Attributes;
	using Autodesk.Revit.ApplicationServices;

	[Transaction(Autodesk.Revit.Attributes.TransactionMode.ReadOnly), Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
	class ChangeCultureInfo
	{
		private CultureInfo m_PrevCulture;

		private CultureInfo m_PrevUICulture;

		public ChangeCultureInfo()
		{
			// The cultures are captured here, so the object must exist before the switch if it is
			// to restore them.
			m_PrevCulture   = System.Threading.Thread.CurrentThread.CurrentCulture;
			m_PrevUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
		}

		public void SetCurCultureLira()
		{
			CultureInfo culture = CultureInfo.GetCultureInfo(App.GetLang());
			System.Threading.Thread.CurrentThread.CurrentCulture   = culture;
			System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
		}

		public void SetCurCultureRevit()
		{
			System.Threading.Thread.CurrentThread.CurrentCulture   = m_PrevCulture;
			System.Threading.Thread.CurrentThread.CurrentUICulture = m_PrevUICulture;
		}

		~ChangeCultureInfo()
		{
			SetCurCultureRevit();
		}
	}
}

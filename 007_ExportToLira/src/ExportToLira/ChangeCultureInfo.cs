/*
 * Saves the calling thread's culture and UI culture when constructed, then lets callers switch
 * both to the culture named by App.GetLang() and switch back to the saved pair. The finalizer also
 * restores, so an instance must be created before any switch.
 */
using System.Globalization;
using System.Threading;

namespace RalriZo
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.ReadOnly)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
	class ChangeCultureInfo
	{
		private CultureInfo m_PrevCulture;
		private CultureInfo m_PrevUICulture;

        public ChangeCultureInfo()
		{
			this.m_PrevCulture = Thread.CurrentThread.CurrentCulture;
			this.m_PrevUICulture = Thread.CurrentThread.CurrentUICulture;
		}

		public void SetCurCultureLira ()
		{
			// CultureInfo.GetCultureInfo throws CultureNotFoundException for an unknown culture
			// name, and in that case neither thread setting is changed.
			CultureInfo ci = CultureInfo.GetCultureInfo(App.GetLang());
			Thread.CurrentThread.CurrentCulture = ci;
			Thread.CurrentThread.CurrentUICulture = ci;
		}

		public void SetCurCultureRevit()
		{
			Thread.CurrentThread.CurrentCulture = this.m_PrevCulture;
			Thread.CurrentThread.CurrentUICulture = this.m_PrevUICulture; 
		}

		~ChangeCultureInfo()
		{
			this.SetCurCultureRevit();
		}
	}
}

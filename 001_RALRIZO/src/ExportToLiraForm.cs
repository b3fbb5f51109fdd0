/*
 * Queues work on the export form for a Revit external event. A Set* method records the action and
 * its arguments, and Revit later calls Execute, which runs that action once. A pending export wins
 * over apply-to-selection. When neither flag is set, Execute applies the default parameters.
 * GetName returns the stored undo name.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using RalriZo.Properties;

namespace RalriZo
{
///////////////////////////////////////////////////////////////////////////////
class ExportToLiraForm_ExternalEventHandler
	: IExternalEventHandler
{
	ExportToLiraForm m_Frm			 = null;
	bool	   			m_bExport			 = false;
	bool	   			m_bApplyToSel		 = false;
	string		     			m_strUndoName  = "";
	bool					m_bCreatePropsInDoc;
	bool					m_bCreateProp;
	object []				m_Props;
	Guid []					m_Guids;

	public void SetApplyToSelData
	(
		ExportToLiraForm	Frm,
		bool			bCreatePropsInDoc,
		bool			bCreateProp,
		object []		Props,
		Guid []			Guids,
		string			strUndoName
	)
	{
		m_bApplyToSel = true;
		m_Frm = Frm;
		m_bCreatePropsInDoc = bCreatePropsInDoc;
		m_bCreateProp = bCreateProp;
		m_Props = Props;
		m_Guids = Guids;
		m_strUndoName = strUndoName;
	}
	/// <summary>
	/// Clears the apply flag so that Execute takes the default-parameter branch, unless an export
	/// is pending.
	/// </summary>
	public void SetDefParsToActiveDocData
	(
		ExportToLiraForm		Frm,
		string		strUndoName
	)
	{
		m_bApplyToSel = false;
		m_Frm = Frm;
		m_strUndoName = strUndoName;
	}
	public void SetExport(ExportToLiraForm Frm)
	{
		m_bExport = true;
		m_Frm = Frm;
	}

	public void Execute(UIApplication app)
	{
		// Each flag is reset before its call, so a later Execute without a new Set* call does not
		// repeat the action.
		if( m_bExport )
		{
			m_bExport = false;
			m_Frm.ExportAndClose();
		}
		else if( m_bApplyToSel )
		{
			m_bApplyToSel = false;
			m_Frm.ApplyPropToSel(
				m_bCreatePropsInDoc, m_bCreateProp,
				m_Props, m_Guids, m_strUndoName );
		}
		else
			m_Frm.SetDefParsToActiveDoc_Transacted();
	}

	public string GetName()
	{
		return m_strUndoName;
	}
}
}

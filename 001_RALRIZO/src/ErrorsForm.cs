/*
 * Lists error messages and, for the chosen message, the ids of its elements; lets the user select
 * and show those elements in Revit; and saves every error to a text file. The message at index k
 * in m_ErrMsgs comes from the k-th key of m_Errs.Keys, and FillElsList fetches the k-th entry of
 * m_Errs.Values. The code therefore relies on keys and values enumerating in matching order. Rows
 * of m_LbEls are index-aligned with m_CurErrEls, which SelectOnModel uses to turn selected rows
 * into element ids.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using System.IO;
using RalriZo.Properties;

namespace RalriZo
{
///////////////////////////////////////////////////////////////////////////////
internal partial class ErrorsForm : Form
{
	private Document m_Doc;
	private Autodesk.Revit.UI.UIDocument m_UIDoc;
	/// <summary>
	/// Each error maps to the elements involved in it.
	/// </summary>
	private Map<Exception, LinkedList<Element>> m_Errs;
	private List<string> m_ErrMsgs = new List<string>();
	/// <summary>
	/// Elements of the currently chosen error, after translation, in the same order as the rows of
	/// m_LbEls.
	/// </summary>
	private List<Element> m_CurErrEls = new List<Element>();
	/// <summary>
	/// Reused buffer of ids handed to Revit's selection.
	/// </summary>
	private List<ElementId> m_SelSet;

///////////////////////////////////////////////////////////////////////////////
	public ErrorsForm(
		Autodesk.Revit.UI.ExternalCommandData		Dat,
		Map<Exception, LinkedList<Element>>	Errs
	)
	{
		m_ErrMsgs.Clear();
		m_CurErrEls.Clear();
		m_UIDoc = Dat.Application.ActiveUIDocument;
		m_Doc = m_UIDoc.Document;;
		m_Errs = Errs;
		m_ErrMsgs.Capacity = m_Errs.Count;
		foreach(Exception e in m_Errs.Keys )
		{
			m_ErrMsgs.Add( e.Message );
		}
		// The list boxes exist only after this call, so the DataSource is bound afterward.
		InitializeComponent();
		m_LbErrs.DataSource = m_ErrMsgs;
		m_SelSet = new List<ElementId>();
	}
///////////////////////////////////////////////////////////////////////////////
	private void LbErrs_SelectedIndexChanged(object Sender, EventArgs e)
	{
		// An index of -1 means no message is chosen, so the Select button is disabled and the
		// element rows are emptied.
		if( m_LbErrs.SelectedIndex > -1 )
		{
			m_BtnSelect.Enabled = true;
			FillElsList( m_LbErrs.SelectedIndex );
		}
		else
		{
			m_BtnSelect.Enabled = false;
			m_LbEls.Items.Clear();
		}
	}

///////////////////////////////////////////////////////////////////////////////
private void FillElsList(int iSel)
{
	int			  i = 0;
	LinkedList<Element> v = null;
	// Walks the values to the position that matches the chosen message index.
	foreach( LinkedList<Element> v1 in m_Errs.Values )
	    {
	    if( i == iSel )
			{
			v = v1;
	        break;
			}
        i++;
		}
	m_CurErrEls.Clear();
	// Each row shows the element's id value, in the same order as m_CurErrEls.
	ExportToLira.TranslateErrObjsToVisibleObjs( v, m_CurErrEls );
	m_LbEls.Items.Clear();
	foreach( Element e in m_CurErrEls)
	{
		m_LbEls.Items.Add( ExportToLira.Value( e.Id ) );
	}
}

///////////////////////////////////////////////////////////////////////////////
private void BtnSelect_Click(object sender, EventArgs e)
{
	SelectOnModel();
}

///////////////////////////////////////////////////////////////////////////////
private void LbErrs_DoubleClick(object sender, EventArgs e)
{
	SelectOnModel();
}

///////////////////////////////////////////////////////////////////////////////
private void LbEls_DoubleClick(object sender, EventArgs e)
{
    SelectOnModel();
}

///////////////////////////////////////////////////////////////////////////////
private void SelectOnModel()
{
	m_SelSet.Clear();
	// With no rows chosen, every element of the current error is selected; otherwise only the
	// chosen rows are selected, found through the index alignment.
	if( m_LbEls.SelectedItems.Count == 0 )
	    {
		foreach( Element el in m_CurErrEls)
		    {m_SelSet.Add( el.Id );}
	    }
	else
	{
		foreach(Int32 i in m_LbEls.SelectedIndices)
		    {m_SelSet.Add( m_CurErrEls[i].Id ); }
	}
	// Sets the Revit selection first, then brings the same elements into view.
	m_UIDoc.Selection.SetElementIds(m_SelSet);
	m_UIDoc.ShowElements(m_SelSet);
}

///////////////////////////////////////////////////////////////////////////////
private void BtnSave_Click(object sender, EventArgs e)
{
	saveFileDialog.Filter = Properties.Resources.FILTER_FILE_TXT;

	if( saveFileDialog.ShowDialog() == DialogResult.OK)
	    {
		List<Element> els = new List<Element>();
		String fileTxt = "";
		// Writes each error as a message line, then its ids joined by ", ", then a blank line:
		// message X with ids 5 and 7 gives "X\r\n5, 7\r\n\r\n".
		foreach( KeyValuePair<Exception, LinkedList<Element>> kvp in m_Errs )
		    {
			fileTxt += kvp.Key.Message + "\r\n";
			ExportToLira.TranslateErrObjsToVisibleObjs( kvp.Value, els );
			foreach(Element el in els )
			    {
				fileTxt += ExportToLira.Value( el.Id ).ToString() + ", ";
				}
			// Trim strips the trailing ", " left after the last id.
			fileTxt = fileTxt.Trim( new char[]{' ', ','} ) + "\r\n\r\n";
			// Emptied so the next error's elements start from an empty list.
			els.Clear();
			}
		File.WriteAllText( saveFileDialog.FileName, fileTxt );
		}
	}
}
}

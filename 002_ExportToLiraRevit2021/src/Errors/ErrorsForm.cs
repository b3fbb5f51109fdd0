/*
 * Shows error messages and, for the selected one, the ids of the model elements it concerns. From
 * there the user can select and zoom to those elements in the active document, or save all errors
 * to a text file. The constructor copies each exception's message into m_ErrMsgs, the error list's
 * data source, so list positions follow the enumeration order of m_Errs. Selecting an error fills
 * m_CurErrEls and the element list in the same order, and the select actions map element-list
 * indices back into m_CurErrEls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit;

namespace RalriZo
{
    /// <summary>
    /// Окно со списком ошибок и элементов модели, к которым они относятся.
    /// </summary>
    partial class ErrorsForm : Form
    {
        private Document m_Doc;
        private Map<Exception, LinkedList<Element>> m_Errs;
        private List<string> m_ErrMsgs = new List<string>();
        /// <summary>
        /// Visible elements of the selected error, in the same order as the items of m_LbEls, so an
        /// index in the element list is also an index here.
        /// </summary>
        private List<Element> m_CurErrEls = new List<Element>();
        private SelElementSet m_SelSet;

        public ErrorsForm(ExternalCommandData Dat, Map<Exception, LinkedList<Element>> Errs)
        {
            m_ErrMsgs.Clear();
            m_CurErrEls.Clear();
            m_Doc = Dat.Application.ActiveDocument;
            m_Errs = Errs;
            m_ErrMsgs.Capacity = m_Errs.Count;
            foreach (Exception Err in m_Errs.Keys)
                m_ErrMsgs.Add(Err.Message);
            InitializeComponent();
            // Binding comes after InitializeComponent because m_LbErrs is only created there.
            m_LbErrs.DataSource = m_ErrMsgs;
            m_SelSet = new SelElementSet();
        }

        private void LbErrs_SelectedIndexChanged(object Sender, EventArgs e)
        {
            if (m_LbErrs.SelectedIndex > -1)
            {
                m_BtnSelect.Enabled = true;
                FillElsList(m_LbErrs.SelectedIndex);
            }
            else
            {
                m_BtnSelect.Enabled = false;
                m_LbEls.Items.Clear();
            }
        }

        // Заполняет список элементов для выбранной ошибки
        private void FillElsList(int iSel)
        {
            // Walks m_Errs.Values to position iSel, relying on Values enumerating in the same
            // order as the Keys used to build m_ErrMsgs.
            int Idx = 0;
            LinkedList<Element> Els = null;
            foreach (LinkedList<Element> ErrEls in m_Errs.Values)
            {
                if (Idx == iSel)
                {
                    Els = ErrEls;
                    break;
                }
                Idx++;
            }
            m_CurErrEls.Clear();
            ExportToLira.TranslateErrObjsToVisibleObjs(Els, m_CurErrEls);
            m_LbEls.Items.Clear();
            foreach (Element El in m_CurErrEls)
                m_LbEls.Items.Add(ExportToLira.Value(El.Id));
        }

        private void BtnSelect_Click(object sender, EventArgs e)
        {
            SelectOnModel();
        }

        private void LbErrs_DoubleClick(object sender, EventArgs e)
        {
            SelectOnModel();
        }

        private void LbEls_DoubleClick(object sender, EventArgs e)
        {
            SelectOnModel();
        }

        // Выделяет и показывает элементы на модели: отмеченные в списке или все для текущей ошибки
        private void SelectOnModel()
        {
            m_SelSet.Clear();
            // With nothing ticked, every element of the current error is selected; otherwise only
            // the ticked ones, e.g. ticked indices 0 and 2 select m_CurErrEls[0] and
            // m_CurErrEls[2].
            if (m_LbEls.SelectedItems.Count == 0)
            {
                foreach (Element El in m_CurErrEls)
                    m_SelSet.Add(El);
            }
            else
            {
                foreach (int Idx in m_LbEls.SelectedIndices)
                    m_SelSet.Add(m_CurErrEls[Idx]);
            }
            m_Doc.Selection.Elements = m_SelSet;
            m_Doc.ShowElements(m_SelSet);
        }

        // Сохраняет список ошибок с идентификаторами элементов в текстовый файл
        private void BtnSave_Click(object sender, EventArgs e)
        {
            saveFileDialog.Filter = Properties.Resources.FILTER_FILE_TXT;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                List<Element> Els = new List<Element>();
                string Text = "";
                // Each error becomes a block: its message line, then its element ids joined by ",
                // ", then a blank line, e.g. for ids 10 and 25 the message, "10, 25" and an empty
                // line. Els is reused and cleared after each error so ids do not carry over.
                foreach (KeyValuePair<Exception, LinkedList<Element>> Err in m_Errs)
                {
                    Text = Text + Err.Key.Message + "\r\n";
                    ExportToLira.TranslateErrObjsToVisibleObjs(Err.Value, Els);
                    foreach (Element El in Els)
                        Text = Text + ExportToLira.Value(El.Id).ToString() + ", ";
                    // Removes the ", " left after the last id.
                    Text = Text.Trim(new char[] { ',', ' ' });
                    Text += "\r\n\r\n";
                    Els.Clear();
                }
                System.IO.File.WriteAllText(saveFileDialog.FileName, Text);
            }
        }
    }
}

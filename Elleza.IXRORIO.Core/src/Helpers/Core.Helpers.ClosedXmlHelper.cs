/*
 * Wraps a single ClosedXML workbook, created empty, read from a stream or opened from a file path,
 * together with one current worksheet that most cell methods read from or write to. Callers must
 * pick that worksheet with SetWorkseet, SetWorksheetTabActive or SetSheetName before any cell
 * call. Until then, or after a name lookup finds nothing, those calls throw "Worksheet is not
 * initialized!". Column-and-row overloads take the column first and pass the pair to ClosedXML in
 * row-first order. Results leave through Save, SaveAs, GetStreamWorkbookData or the Workbook and
 * Worksheet properties.
 */
using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XLCellValues = ClosedXML.Excel.XLDataType;

namespace Elleza.IXRORIO.Core.Helpers
{
    ///<summary>
    /// ClosedXmlHelper class
    /// </summary>
    public class ClosedXmlHelper
    {
        /// <summary>
        /// Set by each constructor and disposed by Closed().
        /// </summary>
        private XLWorkbook m_oWorkbook;
        /// <summary>
        /// Current worksheet shared by every cell method. It is null until a selection method finds
        /// a matching name, and it is reset to null when a later lookup fails.
        /// </summary>
        private IXLWorksheet m_oWorksheet;

        /// <summary>
        /// Adds the sheets "Data" and "Filters" when requested but selects neither, so a worksheet
        /// still has to be chosen before any cell is written.
        /// </summary>
        public ClosedXmlHelper(bool p_CreateDefaultSheets = true)
        {
            m_oWorkbook = new XLWorkbook();
            if (p_CreateDefaultSheets)
            {
                // Create Sheets.
                m_oWorkbook.AddWorksheet("Data");
                m_oWorkbook.AddWorksheet("Filters");
            }
        }

        public ClosedXmlHelper(Stream streamData)
        {
            m_oWorkbook = new XLWorkbook(streamData);
        }

        /// <summary>
        /// Opens the file and clears its author, last-modified-by and company properties, saving
        /// the file back if any of them were set.
        /// </summary>
        public ClosedXmlHelper(string p_sXmlFile)
        {
            m_oWorkbook = new XLWorkbook(p_sXmlFile);
            RemoveFileProperties();
        }

        public ClosedXmlHelper(string p_sXmlFile, bool p_removeProperties)
        {
            try
            {
                m_oWorkbook = new XLWorkbook(p_sXmlFile);

                if (p_removeProperties)
                {
                    RemoveFileProperties();
                }

                Closed();

            }
            catch (IOException)
            {
                throw new Exception("ProcessFileError.Message");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Disposes the workbook but leaves m_oWorkbook assigned, so the null checks in the other
        /// methods still pass afterwards.
        /// </summary>
        public void Closed()
        {
            if (m_oWorkbook != null)
            {
                m_oWorkbook.Dispose();
            }
        }

        public void SetWorkseet(string p_sWorksheetName)
        {
            if (m_oWorkbook != null)
            {
                // The match ignores case, so "data" selects a sheet named "Data". A null name
                // throws NullReferenceException from ToLowerInvariant. When nothing matches,
                // m_oWorksheet becomes null rather than keeping the previous sheet.
                m_oWorksheet = m_oWorkbook.Worksheets.FirstOrDefault(x => x.Worksheet.Name.ToLowerInvariant().Equals(p_sWorksheetName.ToLowerInvariant()));
            }
            else
            {
                throw new Exception("Workbook is not initialized!");
            }
        }

        /// <summary>
        /// Selects the sheet by the same case-insensitive match as SetWorkseet, but a missing
        /// workbook is ignored here instead of throwing.
        /// </summary>
        public void SetWorksheetTabActive(string p_worksheetName)
        {
            if (m_oWorkbook != null)
            {
                m_oWorksheet = m_oWorkbook.Worksheets.FirstOrDefault(x => x.Worksheet.Name.ToUpperInvariant().Equals(p_worksheetName.ToUpperInvariant()));

                if (m_oWorksheet != null)
                {
                    m_oWorkbook.Worksheet(p_worksheetName).SetTabActive();
                }
            }
        }


        /// <summary>
        /// Uses the same lowercase comparison as SetWorkseet but leaves the current worksheet
        /// unchanged.
        /// </summary>
        public bool WorkseetExists(string p_sWorksheetName)
        {
            if (m_oWorkbook != null)
            {
                return m_oWorkbook.Worksheets.FirstOrDefault(x => x.Worksheet.Name.ToLowerInvariant().Equals(p_sWorksheetName.ToLowerInvariant())
                ) != null;
            }
            else
            {
                throw new Exception("Workbook is not initialized!");
            }
        }

        ///<summary>
        /// Set value of Cell indentified by Excel Cell Reference (eg. "A2")
        /// </summary>
        public void SetCellValue(string p_sCell, string p_sValue)
        {
            SetCellValue(p_sCell, p_sValue, false);
        }

        /// <summary>
        /// Writes the string as the cell value and always sets the bold flag, so passing false
        /// clears bold that was set earlier.
        /// </summary>
        public void SetCellValue(string p_sCell, string p_sValue, bool p_bBold)
        {
            if (m_oWorksheet != null)
            {
                IXLCell m_oCell = m_oWorksheet.Cell(p_sCell);
                m_oCell.Value = p_sValue;
                m_oCell.Style.Font.Bold = p_bBold;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        ///<summary>
        /// Set value of Cell indentified by Excel Cell Reference (eg. "A2")
        /// </summary>
        public void SetCellValueToString(string p_sCell, string p_sValue)
        {
            if (m_oWorksheet != null)
            {
                // The value is written with a leading apostrophe. The DataType assignment that
                // follows replaces whatever type was inferred from the string, so input such as
                // "007" ends up typed as text.
                m_oWorksheet.Cell(p_sCell).Value = "'" + p_sValue;
                m_oWorksheet.Cell(p_sCell).DataType = XLCellValues.Text;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        ///<summary>
        /// Set value of Cell indentified by Excel Cell Reference (eg. "A2")
        /// </summary>
        public void SetCellValueToString(int p_nColumn, int p_nRow, string p_sValue)
        {
            if (m_oWorksheet != null)
            {
                // ClosedXML's Cell takes the row first, so column 3 and row 2 write cell C2.
                m_oWorksheet.Cell(p_nRow, p_nColumn).Value = "'" + p_sValue;
                m_oWorksheet.Cell(p_nRow, p_nColumn).DataType = XLCellValues.Text;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        ///<summary>
        /// Set value of Cell indentified by Excel Cell Reference (eg. "A2")
        /// </summary>
        public void SetCellValueFormat(string p_sCell, string p_sValue, XLCellValues? p_dataType = null)
        {
            if (m_oWorksheet != null)
            {
                m_oWorksheet.Cell(p_sCell).Value = p_sValue;

                // With no data type given, the type inferred when the value was assigned is kept.
                // Otherwise the given type overrides it.
                if (p_dataType != null)
                {
                    m_oWorksheet.Cell(p_sCell).DataType = p_dataType.GetValueOrDefault();
                }
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        /// <summary>
        /// Column-first counterpart of SetCellValueFormat, so column 2 and row 5 write cell B5.
        /// </summary>
        public void SetCellValue(int p_nColumn, int p_nRow, string p_sValue, XLCellValues? p_dataType = null)
        {
            if (m_oWorksheet != null)
            {
                m_oWorksheet.Cell(p_nRow, p_nColumn).Value = p_sValue;

                if (p_dataType != null)
                {
                    m_oWorksheet.Cell(p_nRow, p_nColumn).DataType = p_dataType.GetValueOrDefault();
                }
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        ///<summary>
        /// Get value of Cell indentified by column, row
        /// </summary>
        public Object GetCellValue(int p_nColumn, int p_nRow)
        {
            if (m_oWorksheet != null)
            {
                // Returns ClosedXML's value object as it is, without converting it to a string.
                return m_oWorksheet.Cell(p_nRow, p_nColumn).Value;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        /// <summary>
        /// Treats every cell without a formula as supported. Only formula cells return false, which
        /// makes this the negation of CellHasFormula.
        /// </summary>
        public bool IsCellSupportedFormat(int p_nColumn, int p_nRow)
        {
            bool supportedFormat = true;

            if (m_oWorksheet != null)
            {
                if (m_oWorksheet.Cell(p_nRow, p_nColumn).HasFormula)
                {
                    supportedFormat = false;
                }
                return supportedFormat;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }

        }

        /// <summary>
        /// Checks the field for null but reads the cell through the Worksheet property, which
        /// returns that same field.
        /// </summary>
        public bool CellHasFormula(int p_nColumn, int p_nRow)
        {
            if (m_oWorksheet != null)
            {
                return Worksheet.Cell(p_nRow, p_nColumn).HasFormula;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        public void MergeCells(string p_fromCell, string p_toCell)
        {
            if (m_oWorksheet != null)
            {
                // Builds an A1-style range from the two references, so "A1" and "C3" give "A1:C3",
                // and merges it.
                Worksheet.Range(p_fromCell + ":" + p_toCell).Merge();
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        ///<summary>
        /// Rename worksheet
        /// </summary>
        public void SetSheetName(string p_sOldSheetName, string p_sNewSheetName)
        {
            // Selecting the old name also makes the renamed sheet the current worksheet. An
            // unknown old name leaves no sheet selected, and the method then throws.
            SetWorkseet(p_sOldSheetName);

            if (m_oWorksheet != null)
            {
                m_oWorksheet.Name = p_sNewSheetName;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        ///<summary>
        /// Adds new sheet to wodkbook
        /// </summary>
        public void AddSheetName(string p_newSheetName)
        {
            if (m_oWorkbook != null)
            {
                // Adds the sheet without selecting it, so the current worksheet is unchanged. With
                // no workbook the call does nothing.
                m_oWorkbook.AddWorksheet(p_newSheetName);
            }
        }

        ///<summary>
        /// Check if sheet exist in workbook
        /// </summary>
        public bool ContainsSheetName(string p_newSheetName)
        {
            bool containsSheetName = false;

            if (m_oWorkbook != null && m_oWorkbook.Worksheets != null)
            { 
                // Compares upper-cased names. It returns false instead of throwing when no
                // workbook exists.
                containsSheetName = m_oWorkbook.Worksheets.FirstOrDefault(x => x.Name != null  && x.Name.ToString().ToUpperInvariant().Equals(p_newSheetName.ToUpperInvariant())) != null; 
            }

            return containsSheetName;
        }

        ///<summary>
        /// Delete sheet if exists
        /// </summary>
        public void DeleteSheetName(string p_sheetName)
        {
            // Unlike the lookups above, this match is case-sensitive, so "data" does not delete a
            // sheet named "Data". A name with no exact match does nothing.
            if ((m_oWorkbook != null) && (m_oWorkbook.Worksheets != null) && (m_oWorkbook.Worksheets.Count<IXLWorksheet>(x => x.Name.Equals(p_sheetName)) > 0))
            {
                m_oWorkbook.Worksheets.Delete(p_sheetName);
            }
        }

        public void Save()
        {
            if (m_oWorkbook != null)
            {
                // Saves to the target ClosedXML associated with the workbook when it was loaded.
                // SaveAs writes to a new path or stream instead.
                m_oWorkbook.Save();
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        public void SaveAs(string p_sFullFileName)
        {
            if (m_oWorkbook != null)
            {
                m_oWorkbook.SaveAs(p_sFullFileName);
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        public void SaveAs(Stream p_stream)
        {
            if (m_oWorkbook != null)
            {
                m_oWorkbook.SaveAs(p_stream);
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        /// <summary>
        /// Exposes the underlying workbook, so callers can change it outside the checks in this
        /// class.
        /// </summary>
        public XLWorkbook Workbook
        {
            get { return m_oWorkbook; }
        }

        public IXLWorksheet Worksheet
        {
            get { return m_oWorksheet; }
        }

        public void SetCellDateTimeFormat(string p_sCell, string p_datetimeFormatMask)
        {
            if (m_oWorksheet != null)
            {
                // Sets the DateTime type before applying a mask such as "dd/MM/yyyy", so the mask
                // is applied to a date rather than to text.
                m_oWorksheet.Cell(p_sCell).DataType = XLCellValues.DateTime;
                m_oWorksheet.Cell(p_sCell).Style.DateFormat.Format = p_datetimeFormatMask;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        public void SetCellNumericFormat(string p_sCell, string p_numericFormatMask)
        {
            if (m_oWorksheet != null)
            {
                // Align to right
                m_oWorksheet.Cell(p_sCell).Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Right);
                // Sets the Number type so a mask such as "#,##0.00" applies to the value. The
                // right alignment set above is kept whatever the type.
                m_oWorksheet.Cell(p_sCell).DataType = XLCellValues.Number;
                m_oWorksheet.Cell(p_sCell).Style.NumberFormat.Format = p_numericFormatMask;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        public void SetCellFontColor(int p_nColumn, int p_nRow, XLColor p_xlColor)
        {
            if (m_oWorksheet != null)
            {
                m_oWorksheet.Cell(p_nRow, p_nColumn).Style.Font.FontColor = p_xlColor;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
        }

        /// <summary>
        /// Called after a file is opened. It blanks author, last-modified-by and company only when
        /// at least one of them is non-empty, then saves, so a file with all three empty is not
        /// rewritten.
        /// </summary>
        internal void RemoveFileProperties()
        {
            // Any failure, including one from the save, is swallowed, so the caller continues with
            // the properties possibly unsaved.
            try
            {
                if ((!String.IsNullOrEmpty(m_oWorkbook.Properties.Author)) ||
                    (!String.IsNullOrEmpty(m_oWorkbook.Properties.LastModifiedBy)) ||
                    (!String.IsNullOrEmpty(m_oWorkbook.Properties.Company)))
                {
                    m_oWorkbook.Properties.Author = String.Empty;
                    m_oWorkbook.Properties.LastModifiedBy = String.Empty;
                    m_oWorkbook.Properties.Company = String.Empty;
                    m_oWorkbook.Save();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Serializes the whole workbook into a new MemoryStream and rewinds it to position 0 so
        /// the caller can read it straight away. The caller owns the returned stream.
        /// </summary>
        public Stream GetStreamWorkbookData()
        {
            if (m_oWorkbook != null)
            {
                Stream stream = new MemoryStream();
                
                m_oWorkbook.SaveAs(stream);
                stream.Seek(0, SeekOrigin.Begin);

                return stream;
            }
            else
            {
                throw new Exception("Worksheet is not initialized!");
            }
           
            
        }


    }
}

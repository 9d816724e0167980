/*
 * Collects the paragraphs of a header or footer in memory and writes them into a StringBuilder on
 * request. HTMLDocPart calls Write for its headers while building the start of the body, so their
 * text appears once at the top of the page.
 */
using System.Collections.Generic;
using System.Text;

using FTM.BaseWPF.Reports.Document;

namespace FTM.Reports.Export.HTML
{
    internal class HeaderFooterImp
    {
    	private HTMLDocPart _part;
    	
        private List <ParagraphImp> _paragraphs;

// --- HeaderImp ---
		protected HeaderFooterImp (HTMLDocPart part)
		{
			_part = part;
			_paragraphs = new List <ParagraphImp>();
		}
		
// --- IHeader ---
		public IParagraph AddParagraph()
		{
			// Given no stream, so the paragraph does not write itself; its content reaches the
			// output only through Write.
			ParagraphImp par = new ParagraphImp (null, _part);
			_paragraphs.Add (par);
			return par;
		}

        /// <summary>
        /// Tables are not placed in a header or footer.
        /// </summary>
        public ITable AddTable(int numCols)
        {
            throw new System.NotSupportedException();
        }
		
// --- Internals ---
		public void Write (StringBuilder sb)
		{
	        foreach (ParagraphImp par in _paragraphs)
	        {
	            par.Write(sb, 0);
	        }
		}
    }
    
    
    internal class HeaderImp : HeaderFooterImp, IHeader
    {
    	internal HeaderImp (HTMLDocPart part) : base (part)
    	{
    	}
    }

    
    internal class FooterImp : HeaderFooterImp, IFooter
    {
    	internal FooterImp (HTMLDocPart part) : base (part)
    	{
    	}
    }
}

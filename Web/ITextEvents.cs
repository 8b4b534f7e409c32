using iTextSharp.text.pdf;

namespace ITextEventsNamespace
{
    // The page-event class that the PDF prints attach to their writer; nothing of it is called beyond that.
    public class ITextEvents : PdfPageEventHelper
    {
    }
}

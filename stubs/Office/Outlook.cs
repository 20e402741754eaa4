// Stands in for the Microsoft Outlook interop assembly (Microsoft.Office.Interop.Outlook).
// Outlook is a separate host program started through COM; where it is not installed no
// Application object exists, so these interfaces are never reached.
namespace Microsoft.Office.Interop.Outlook
{
    public interface Application
    {
        object CreateItem(OlItemType ItemType);
    }

    public interface MailItem
    {
        string To { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        string HTMLBody { get; set; }
        Attachments Attachments { get; }
        void Send();
        void Display(object Modal);
    }

    public interface Attachments
    {
        Attachment Add(object Source, object Type, object Position, object DisplayName);
    }

    public interface Attachment
    {
        PropertyAccessor PropertyAccessor { get; }
    }

    public interface PropertyAccessor
    {
        void SetProperty(string SchemaName, object Value);
    }

    public enum OlItemType
    {
        olMailItem = 0
    }

    public enum OlAttachmentType
    {
        olEmbeddeditem = 5
    }
}

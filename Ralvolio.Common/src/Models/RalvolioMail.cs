/*
 * An email message with content type, recipient lists, subject, body and file attachments. To
 * recipients, subject and body are expected; Cc, Bcc and attachments may be null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
namespace Ralvolio.Common.Models;

public enum ContentType
{
    ePlainText,
    eHtml
}

public class EmailAddress
{
    public string Address { get; set; } = null!;
    public string? Name { get; set; }
}

public class Document
{
    public string Filename { get; set; } = null!;
    /// <summary>
    /// Raw file bytes, which System.Text.Json writes as a Base64 string.
    /// </summary>
    public byte[] Content { get; set; } = null!;
}
public class RalvolioMail
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public ContentType ContentType { get; set; }
    public List<EmailAddress> ToRecipients { get; set; } = null!;
    public List<EmailAddress>? CcRecipients { get; set; }
    public List<EmailAddress>? BccRecipients { get; set; }
    public string Subject { get; set; } = null!;
    public string Body { get; set; } = null!;

    public List<Document>? Attachments { get; set; }
    
}

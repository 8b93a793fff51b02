using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using System.Net.Mail;
using System.IO;
using NLog;
using System.IO.Compression;
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository.Service.EmailService
{
    /// <summary>
    /// Controls email parameters
    /// </summary>
    public class EmailParams
    {
        /// <summary>
        /// Recipeient List
        /// </summary>
        public List<string> Recipients { get; set; }
        /// <summary>
        /// Blind Carbon Copy List
        /// </summary>
        public List<string> Bcc { get; set; } 
        /// <summary>
        /// Carbon Copy List
        /// </summary>
        public List<string> Cc { get; set; } 
        /// <summary>
        /// Email Subject
        /// </summary>
        public string Subject { get; set; } 
        /// <summary>
        /// Email Body (See IsFormatted property for more information)
        /// </summary>
        public string Body { get; set; } 
        /// <summary>
        /// File paths of attached items
        /// </summary>
        public List<string> AttachmentPaths { get; set; } 
        /// <summary>
        /// Delete attachment files after sending
        /// </summary>
        public bool DeleteAttachmentsAfterSending { get; set; }
        /// <summary>
        /// This property controls sending Html formatted email body.  If this 
        /// property is set to true the email body passed in to the SendEmail(); 
        /// function must be Html formatted tags.
        /// </summary>
        public bool IsFormatted { get; set; } 
        /// <summary>
        /// Email Header
        /// </summary>
        public string Header { get; set; }
        /// <summary>
        /// To Name
        /// </summary>
        public string ToName { get; set; }
        /// <summary>
        /// Signature
        /// </summary>
        public bool Signature { get; set; }
        /// <summary>
        /// Work Type Id
        /// </summary>
        public int? WorkTypeId { get; set; }

    }
}

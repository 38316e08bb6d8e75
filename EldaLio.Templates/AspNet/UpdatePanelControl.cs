using System;

using System.Web.UI;
using EldaLio.Framework;
using EldaLio.Framework.DBRepository.DotNet;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    /// <summary>
    /// Represents a Update Panel Server Control
    /// </summary>
    public class UpdatePanelControl : ControlInfo
    {
        /// <summary>
        /// Always wraps the UpdatePanel type.
        /// </summary>
        public UpdatePanelControl(BaseTemplate pOwner, String pControlKey)
            : base(pOwner, typeof(UpdatePanel), pControlKey)
        {
        }

        // Override the PostConversion to add the ContentTemplate tags
        protected override void PostConversion(CodeBlock pCodeBlock)
        {
            if (pCodeBlock == null)
                throw new ArgumentNullException("pCodeBlock");

            // pCodeBlock must already hold OpenTag and CloseTag sub-blocks.
            CodeBlock openTagCodeBlock = pCodeBlock.CodeBlocks[TagPosition.OpenTag.ToString()];
            CodeBlock closeTagCodeBlock = pCodeBlock.CodeBlocks[TagPosition.CloseTag.ToString()];

            CodeBlock newOpenTag =
                new CodeBlock("ContentTemplateOpenTag");
            newOpenTag.Add("<ContentTemplate>");
            // These priorities set where each ContentTemplate tag sits among the other blocks of
            // its open or close tag.
            newOpenTag.Priority = 99999;

            CodeBlock newCloseTag =
                new CodeBlock("ContentTemplateCloseTag");
            newCloseTag.Add("</ContentTemplate>");
            newCloseTag.Priority = 10;

            openTagCodeBlock.Add(newOpenTag);
            closeTagCodeBlock.Add(newCloseTag);

            // Call the base class method to have the controls values placed within the tags.
            base.PostConversion(pCodeBlock);
        }
    }
    
}

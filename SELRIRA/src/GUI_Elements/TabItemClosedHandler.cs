/*
 * Signature for callbacks that are told which BERT_TabItem header was closed.
 */
namespace SELRIRA.GUI_Elements
{
    public delegate void TabItemClosedHandler(BERT_TabItem header);
}

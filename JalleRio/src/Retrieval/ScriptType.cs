/*
 * Six script kinds; statistics and retrieval come in SPC and DMS forms.
 */
namespace JalleRio.Retrieval
{
    public enum ScriptType
    {
        CustStatSPC,
        CustStatDMS,
        PyDashCntrl,
        Inspection,
        RetrievalSPC,
        RetrievalDMS
    }
}

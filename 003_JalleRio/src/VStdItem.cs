namespace JalleRio
{
    /// <summary>
    /// Members take implicit values starting at zero in declaration order, so inserting or
    /// reordering shifts every later value. The order matches the Std_ group in VStatItem by name
    /// only, and the numbers differ.
    /// </summary>
    public enum VStdItem
    {
        PARTNO,
        DESCRIPT,
        NUMDEC,
        RCHART,
        SUBSIZE,
        MEASUNIT,
        DECONST,
        RTCHK,
        INDLS,
        INDUS,
        SUBLG,
        SUBUG,
        RNGLG,
        RNGUG,
        INDLG,
        INDUG,
        REASLO,
        REASHI,
        SCALELO,
        SCALEHI,
        SCALER,
        TARGETX,
        TARGETR,
        VFLAGS,
        INDEXUDL,
        CODEM,
        METRIC,
        USEEXP,
        EXPO,
        DMSPN,
        DMSPROC,
        STDVAR1,
        STDVAR2,
        STDVAR3,
        STDVAR4
    }
}

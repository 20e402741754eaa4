/*
 * Twenty-six lowercase command object names, numbered 0 to 25 in listed order, so ToString gives
 * lowercase text.
 */
namespace JalleRio.Scripting
{
    public enum HSICmdObj
    {
        email,
        opc,
        login,
        cmdargs,
        inspection,
        linechart,
        barchart,
        display,
        sql,
        tcp,
        /// <summary>
        /// SPC and DMS pairs follow for retrieval, statistics and data.
        /// </summary>
        retrspc,
        retrdms,
        statspc,
        statdms,
        dataspc,
        datadms,
        file,
        datetime,
        error,
        mtconnect,
        misc,
        traceability,
        spcstd,
        dmsstd,
        serial,
        correctiveaction
    }
}

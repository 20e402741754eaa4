/*
 * Routes one call, chosen by a PortalType value, to a method on an object the caller passes in, or
 * to a static string helper, and returns that method's result as an object. Callers put the target
 * object at index 0 of paramArray and its arguments after it, in the order each case casts them.
 * Any exception, whether from the guard, a cast or the called method, is caught and turned into a
 * fallback value chosen by the same PortalType.
 */
using System;
using JalleRio.Retrieval;

namespace JalleRio
{
    /// <summary>
    /// Used to manage all access through the BelsavelSolutions web portals
    /// </summary>
    [Obsolete]
    public class Portal
    {
        /// <summary>
        /// Call method in HSIADOWrapper of the BelsavelSolutions web portals
        /// </summary>
        /// <param name="pt">Type of portal method called</param>
        /// <param name="typePortal">Type of the portal calling this function</param>
        /// <param name="paramArray">Object containing optional return object and type</param>
        public static object PortalMethod(PortalType pt, string typePortal, params object[] paramArray)
        {
            // One try covers the guard, the casts and the call, so a missing or wrongly typed
            // argument gives the fallback value below instead of reaching the caller.
            try
            {
                // Only the length of typePortal is checked and its text is never read. A null
                // typePortal throws NullReferenceException here, which goes to the catch as well.
                if (typePortal.Length != 5)
                {
                    // This throw only serves to reach the catch, so a bad typePortal gets the same
                    // fallback as a failed call, for example 0L for Sql.
                    throw new Exception();
                }

                // objReturn stays null for the Clear and UpdatePassword cases, which keep no
                // result, and for any PortalType that has no case.
                object objReturn = null;
                // Each group pairs a short code with longer names that lead to the same call, so
                // any of those values reaches the same method with the same argument layout.
                switch (pt)
                {
                    case (PortalType.ADO_ES):
                    case (PortalType.ADO_NonQuere):
                    case (PortalType.Data):
                    case (PortalType.DMS):
                    case (PortalType.ExecuteNonQuery):
                    case (PortalType.Sql):
                    case (PortalType.TableDatabase):
                        // paramArray[0] must be an HSIADO and paramArray[1] the SQL text. The
                        // method returns whatever ExecuteSQL returns, boxed.
                        objReturn = ((HSIADO)(paramArray[0])).ExecuteSQL((string)(paramArray[1]));
                        break;
                    case (PortalType.ADO_EScale):
                        objReturn = ((HSIADO)(paramArray[0])).ExecuteScalarString((string)(paramArray[1]));
                        break;
                    case (PortalType.RPT_D):
                    case (PortalType.Delete):
                    case (PortalType.ReportInUse):
                        objReturn = ((DRANERELReport)(paramArray[0])).Delete((string)(paramArray[1]),
                                                                        (DRANERELReportType)(paramArray[2]));
                        break;
                    case (PortalType.RPT_U):
                    case (PortalType.PortalODReport):
                    case (PortalType.Report):
                    case (PortalType.UpdteText):
                    case (PortalType.Upsert):
                        objReturn =
                            ((DRANERELReport)(paramArray[0])).Upsert((string)(paramArray[1]), (DRANERELReportType)(paramArray[2]),
                                                                (string)(paramArray[3]));
                        break;
                    case (PortalType.STR_BD1):
                    case (PortalType.Misc):
                        objReturn = DRANERELStrings.BackDoor();
                        break;
                    case (PortalType.STR_BD2):
                        // Only index 1 is read, but the DateTime must still sit at index 1. A
                        // one-element array throws IndexOutOfRangeException and gives the tick
                        // fallback.
                        objReturn = DRANERELStrings.BackDoor((DateTime)(paramArray[1]));
                        break;
                    case (PortalType.STR_D):
                        objReturn = DRANERELStrings.Decrypt((string)(paramArray[1]));
                        break;
                    case (PortalType.STR_E):
                    case (PortalType.PasswordUtils):
                        objReturn = DRANERELStrings.Encrypt((string)(paramArray[1]));
                        break;
                    case (PortalType.SYS_U):
                        objReturn = ((DRANERELSystem)(paramArray[0])).Update((string)(paramArray[1]), (string)(paramArray[2]));
                        break;
                    case (PortalType.TRC_I):
                    case (PortalType.HNTraceLabelInsert):
                        // The (int) cast unboxes, so the id must be a boxed int: a long or a
                        // string throws InvalidCastException. The trace cases have no entry in the
                        // catch switch, so their failures return null.
                        objReturn = ((DRANERELTrace)(paramArray[0])).InsertTraceLabel((int)(paramArray[1]), (string)(paramArray[2]));
                        break;
                    case (PortalType.TRC_VD):
                    case (PortalType.HNTraceValueDelete):
                        objReturn = ((DRANERELTrace)(paramArray[0])).DeleteTraceValue((int)(paramArray[1]), (string)(paramArray[2]),
                                                                                 (string)(paramArray[3]));
                        break;
                    case (PortalType.TRC_VI):
                    case (PortalType.HNTraceValueInsert):
                        objReturn = ((DRANERELTrace)(paramArray[0])).InsertTraceValue((int)(paramArray[1]), (string)(paramArray[2]));
                        break;
                    case (PortalType.TRC_VU):
                    case (PortalType.HNTraceValueUpdate):
                        objReturn = ((DRANERELTrace)(paramArray[0])).UpdateTraceValue((int)(paramArray[1]), (string)(paramArray[2]),
                                                                                 (string)(paramArray[3]), (string)(paramArray[4]));
                        break;
                    case (PortalType.UC_C1):
                        ((HSIUC)(paramArray[0])).Clear(true);
                        break;
                    case (PortalType.UC_C2):
                    case (PortalType.Legacy):
                        ((HSIUC)(paramArray[0])).Clear((int)(paramArray[1]), (string)(paramArray[2]), true);
                        break;
                    case (PortalType.USER_UP):
                    case (PortalType.Security):
                        ((DRANERELUser)(paramArray[0])).UpdatePassword((string)(paramArray[1]), (string[])(paramArray[2]));
                        break;
                    case (PortalType.USER_UPT):
                        objReturn = ((DRANERELUser)(paramArray[0])).UpdatePasswordTemp((string)(paramArray[1]), (string)(paramArray[2]));
                        break;
                    // User id (as text), key and value of one user setting.
                    case (PortalType.User):
                        // Convert.ToInt32 accepts the id as numeric text or any numeric type,
                        // unlike the unboxing casts of the trace cases. Text such as "abc" throws
                        // FormatException and returns false.
                        objReturn = ((DRANERELUser)(paramArray[0])).Update(Convert.ToInt32(paramArray[1]), (string)(paramArray[2]), (string)(paramArray[3]));
                        break;
                }

                return objReturn;
            }
            catch (Exception ex)
            {
                // Every failure returns a value of the type a success would have returned for that
                // call: 0, an empty string, false or null. This lets callers cast the result
                // without checking for an exception first. A report save and a temporary password,
                // whose success is an empty or null string, return the error's message instead.
                switch (pt)
                {
                    case (PortalType.ADO_ES):
                    case (PortalType.ADO_NonQuere):
                    case (PortalType.Data):
                    case (PortalType.DMS):
                    case (PortalType.ExecuteNonQuery):
                    case (PortalType.Sql):
                    case (PortalType.TableDatabase):
                        // The fallback is a boxed long 0, so callers that unbox the result must
                        // unbox it as long.
                        return 0L;
                    case (PortalType.ADO_EScale):
                        return string.Empty;
                    case (PortalType.RPT_D):
                    case (PortalType.Delete):
                    case (PortalType.ReportInUse):
                        return false;
                    case (PortalType.RPT_U):
                    case (PortalType.PortalODReport):
                    case (PortalType.Report):
                    case (PortalType.UpdteText):
                    case (PortalType.Upsert):
                        return ex.Message;
                    case (PortalType.STR_BD1):
                    case (PortalType.STR_BD2):
                    case (PortalType.STR_D):
                    case (PortalType.STR_E):
                    case (PortalType.Misc):
                    case (PortalType.PasswordUtils):
                        // The string helpers fall back to the current DateTime tick count as text
                        // instead of an empty string, so their result is never empty, even on
                        // failure.
                        return DateTime.Now.Ticks.ToString();
                    case (PortalType.SYS_U):
                        return false;
                    case (PortalType.UC_C1):
                    case (PortalType.UC_C2):
                    case (PortalType.Legacy):
                        return null;
                    case (PortalType.USER_U):
                    case (PortalType.User):
                        return false;
                    case (PortalType.USER_UP):
                    case (PortalType.Security):
                        return null;
                    case (PortalType.USER_UPT):
                        return ex.Message;
                }
                // Reached for any PortalType without a case above, such as every trace call, so
                // those failures return null.
                return null;
            }
        }
    }
}

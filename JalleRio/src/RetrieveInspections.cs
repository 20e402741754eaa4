using System;
using System.Collections.Generic;
using System.Linq;


namespace JalleRio
{
    using Retrieval;
    /// <summary>
    /// Lists the report names a user may see, matched on the user's ID converted to a string.
    /// </summary>
    public static class RetrieveInspections
    {
        /// <summary>
        /// Returns the list of plannedinspection/publishedxml reports that given user is authorized to view per their type and priority lists
        /// </summary>
        public static List<string> GetNamesByAssignment(HSIReportType type, HSIADO ado, HSICfg cfg, string username)
        {
            var report = new HSIReport(ado, cfg, username);
            // Only these three types are accepted; anything else throws after the report object is
            // built.
            if (type != HSIReportType.InspectionPriorityList &&
                type != HSIReportType.PlannedInspUserList &&
                type != HSIReportType.PCPublishedXML)
                throw new Exception("Tried to get an assignment list for an invalid HSIReportType.");

            var userid = HSIUser.ConvertNameToID(ado, cfg.ConfigTable, username).ToString();

            if (type == HSIReportType.PlannedInspUserList)
            {
                //get the names assigned to this user from either the published or (inspection combined xml )
                //(lightweight repdetail query)
                var namesfrompubrep = report.GetNamesByPos(HSIReportType.PlannedInspection, 3)
                    .Concat(report.GetNamesByPos(HSIReportType.PlannedInspection, 1)).ToList();

                //fetch the prioritylist report to get the order that the reports should be sorted in.
                var pllist = report.GetNamesByPos(type, 0).ToList();

                var filteredpllist = new List<string>();
                // Keeps the priority-list order at position 0, dropping names with no matching
                // published inspection.
                foreach (var item in pllist)
                {
                    if (namesfrompubrep.Contains(item))
                        filteredpllist.Add(item);
                }

                var filteredplanlist = new List<string>();
                var allplans = report.GetNamesByPos(type, 1);
                foreach (var item in allplans)
                {
                    var txt = report.GetText(item, type);
                    // The text of each plan is a serialized list of user IDs; a plan appears only
                    // if this user's ID is in it.
                    var users = HSIStrings.DeserializeObject<List<string>>(txt);
                    if (users.Contains(userid) && namesfrompubrep.Contains(item))
                        filteredplanlist.Add(item);
                }

                //join the lists together
                var returnlist = new List<string>();
                // Priority-ordered names come first, then the plans assigned to the user; a name
                // found by both appears twice.
                returnlist = filteredpllist;
                returnlist.AddRange(filteredplanlist);

                return returnlist;
            }
            if (type == HSIReportType.PCPublishedXML)
            {
                var pubRep = new List<string>(report.GetNames(HSIReportType.PCPublishedXML)); //all of the published reps (take a look at the configstr to determine if they can see a given pubrep)
                var authorizedPubReps = new List<string>();
                foreach (var p in pubRep)
                {
                    var configStr = report.GetText(p, HSIReportType.InspectionPriorityList);
                    var authorizedUsers = new List<string>();
                    if (!string.IsNullOrEmpty(configStr))
                        authorizedUsers = new List<string>(configStr.Split(',')).Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList(); //split and remove duplicates and whitespace
                    
                    // userid can be authorized 
                    if (authorizedUsers.Contains(userid))
                    {
                        authorizedPubReps.Add(p);
                    }
                    //    or configStr is blank to signify a global pubxml
                    else if (authorizedUsers.Count == 0)
                    {
                        authorizedPubReps.Add(p);
                    }
                }
                return authorizedPubReps;
            }
            
            // InspectionPriorityList falls through to here and lists combined inspection XMLs,
            // checking the same visibility rules.
            var combinedXmls = new List<string>(report.GetNames(HSIReportType.InspectionCombinedXML));
            var authorizedCombReps = new List<string>();
            foreach (var p in combinedXmls)
            {
                var configStr = report.GetText(p, HSIReportType.InspectionPriorityList);
                var authorizedUsers = new List<string>();
                if (!string.IsNullOrEmpty(configStr))
                    authorizedUsers = new List<string>(configStr.Split(',')).Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList(); //split and remove duplicates and whitespace

                // userid can be authorized 
                if (authorizedUsers.Contains(userid))
                {
                    authorizedCombReps.Add(p);
                }
                //    or configStr is blank to signify a global combined xml
                else if (authorizedUsers.Count == 0)
                {
                    authorizedCombReps.Add(p);
                }
            }
            return authorizedCombReps;
        }

        /// <summary>
        /// Same as the planned-inspection list but accepts positions 3 and 2 rather than 3 and 1;
        /// priority-ordered names come first.
        /// </summary>
        public static List<string> GetMobilePlannedInspections(HSIADO ado, HSICfg cfg, string username)
        {
            var report = new HSIReport(ado, cfg, username);

            var userid = HSIUser.ConvertNameToID(ado, cfg.ConfigTable, username).ToString();
         
            //get the names assigned to this user from either the published or (inspection combined xml )
            //(lightweight repdetail query)
            var namesfrompubrep = report.GetNamesByPos(HSIReportType.PlannedInspection, 3)
                .Concat(report.GetNamesByPos(HSIReportType.PlannedInspection, 2)).ToList();

            //fetch the prioritylist report to get the order that the reports should be sorted in.
            var pllist = report.GetNamesByPos(HSIReportType.PlannedInspUserList, 0).ToList();

            var filteredpllist = new List<string>();
            foreach (var item in pllist)
            {
                if (namesfrompubrep.Contains(item))
                    filteredpllist.Add(item);
            }

            var filteredplanlist = new List<string>();
            var allplans = report.GetNamesByPos(HSIReportType.PlannedInspUserList, 1);
            foreach (var item in allplans)
            {
                var txt = report.GetText(item, HSIReportType.PlannedInspUserList);
                var users = HSIStrings.DeserializeObject<List<string>>(txt);
                if (users.Contains(userid) && namesfrompubrep.Contains(item))
                    filteredplanlist.Add(item);
            }

            //join the lists together
            filteredpllist.AddRange(filteredplanlist);
            return filteredpllist;
        }
    }
}

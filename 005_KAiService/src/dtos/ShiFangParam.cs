/*
 * Bundles company name, branch name, POS id and an IDataService into one parameter object.
 */
using System;
using K.Service;

namespace K.AiService.dtos
{
    public class ShiFangParam
    {
        public String CompanyName { get; set; }

        public String BranchName { get; set; }

        public String PosId { get; set; }

        public IDataService DataService { get; set; }
    }
}

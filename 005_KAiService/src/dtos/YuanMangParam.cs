/*
 * Internal parameter object that pairs a device id with an IDataService.
 */
using System;
using K.Service;

namespace K.AiService.dtos
{
    internal class YuanMangParam
    {
        public String DeviceId { get; set; }

        public IDataService DataService { get; set; }
    }
}

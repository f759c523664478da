 /*
  * Internal enum whose member names match WMI class names; Win32_Processor is 0.
  */
 namespace K.Core.Tools
 {
     internal enum WmiType
     {
         Win32_Processor,
         Win32_PerfFormattedData_PerfOS_Memory,// = '内存使用率信息
         Win32_PhysicalMemory,// = '内存信息
         Win32_NetworkAdapterConfiguration,// = '网卡IP、MAC地址信息
         Win32_LogicalDisk,//逻辑磁盘使用信息
     }
 }

/*
 * Holds a data string together with a DateTime value.
 */
using System;

namespace Engine.PluginWrappers.ExternalProvider.Datas
{
    public class StringDataItem
    {
        public DateTime Time { get; set; }
        public string Data { get; set; }
    }
}

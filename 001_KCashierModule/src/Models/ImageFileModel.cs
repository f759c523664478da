/*
 * Holds two image path strings on a BaseModel; setting them raises no change notification.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ImageFileModel : BaseModel
    {
        public string ImgPath { get; set; }
        public string ImgPath_Local { get; set; }
    }
}

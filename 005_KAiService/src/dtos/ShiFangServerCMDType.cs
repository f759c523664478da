/*
 * Lists server command codes. Each member has an explicit integer value, so reordering members
 * keeps the codes but editing a value changes what is sent.
 */
namespace K.AiService.dtos
{
    public enum ShiFangServerCMDType
    {
        /// <summary>
        /// The values are not consecutive (for example, 101 is followed by 103), so a gap gives no
        /// member.
        /// </summary>
        INITAI = 100,
        WEIGHTCHANGED = 101,
        SHOWOPTIONWND = 103,
        RECOGNIZE = 200,
        CONFIRM = 201,
        ACTIVE = 202,
        ISACTIVE = 203,
        GETONEPIC = 204,
        REMOVEFEATURE = 207,
        DEACTIVATE = 208,
        INITCAMERA = 210,
        EXPORTFTDB = 211,
        IMPORTFTDB = 212,
        LEARN = 216,
        CLEAN = 217,
        CAMERALIST = 218,
        QUIT = 219,
        MATCHBASICMODEL= 220,
        BatchImageUrl = 224,
        QUERYLICENSESTATE = 228,
        FREETRIAL = 229
    }
}

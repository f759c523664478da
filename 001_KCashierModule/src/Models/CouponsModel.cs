/*
 * Turns one coupon record from a server response into a bindable card model and can fetch remote
 * images for it. CopyData copies the record field by field, and the order matters because several
 * setters read other properties. IsSelectd, IsChecked and Type read IsUsed; Type also reads
 * Image_type and blanks Amount for type "2". Target_amount_desc splits around Target_Amount, and
 * the default image chosen by Type backs Image_url when the record has none. GetImage downloads
 * bytes synchronously through GetImageFromResponse, decodes them, and returns null on any failure.
 * Most other members are stored-and-notify properties for the view.
 */
using K.Core.Common;
using K.Core.Models;
using K.Model.Responses;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 优惠卷model
    /// </summary>
    public class CouponsModel : BaseModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CouponsModel()
        {
            // Filling Unavailable_reasons through its setter makes the list start empty and
            // UnavailableReasonstr start as "" rather than null.
            Unavailable_reasons = new ObservableCollection<string>();
        }

        /// <summary>
        /// 复制数据
        /// </summary>
        /// <param name="c"></param>
        /// <param name="isQueryVip">是否是会员现金券</param>
        public void CopyData(CouponModel c, int i, bool isUsed = true, bool isQueryVip = false)
        {
            // For the member cash-coupon query the caller decides IsUsed; otherwise it comes from
            // is_valid. IsUsed must be set before IsSelectd, IsChecked and Type below, because
            // their setters read it.
            if (isQueryVip)
            {
                IsUsed = isUsed;
            }
            else
            {
                // Only the exact text "1" counts as true; null, "", "0" or "true" all give false.
                // The same rule applies to is_selected, checked and is_valid below.
                IsUsed = string.IsNullOrEmpty(c.is_valid) ? false : c.is_valid == "1" ? true : false;
            }
            // Index records the caller's position for this coupon and also picks the margin below.
            Index = i;
            Id = c.id;
            Title = c.title;
            Sub_title = c.sub_title;
            Type_name = c.type_name;
            // Amount is copied before Type, so for type "2" the Type setter's blanking of Amount
            // is what remains. Swapping these lines would keep the server amount instead.
            Amount = c.amount;
            Rate = c.rate;
            // Image_type must come before Type, whose setter uses it to pick the image resources.
            Image_type = c.image_type;
            Type = c.type;
            Valid_time_desc = c.valid_time_desc;
            // Target_Amount must be in place before Target_amount_desc, whose setter splits the
            // description around it.
            Target_Amount = c.target_amount;
            Target_amount_desc = c.target_amount_desc;
            Branch_range_desc = c.branch_range_desc;
            // Even indexes get "0,0,8,16" and odd ones get "8,0,0,16"; for example, index 3 gives
            // "8,0,0,16". This overwrites the "0,0,16,16" default.
            MarginStr = i % 2 == 0 ? "0,0,8,16" : "8,0,0,16";
            IsSelectd = (string.IsNullOrEmpty(c.is_selected) ? false : c.is_selected == "1" ? true : false);
            // IsChecked is set after IsSelectd, and both write ShowQuickKey, so the value left
            // there reflects IsChecked together with IsUsed.
            IsChecked = (string.IsNullOrEmpty(c.@checked) ? false : c.@checked == "1" ? true : false);
            Is_valid = (string.IsNullOrEmpty(c.is_valid) ? false : c.is_valid == "1" ? true : false);
            
            // Image_url falls back to DefaultImageUrl, which the Type setter above has just chosen
            // from the coupon type.
            if (string.IsNullOrEmpty(c.image_url))
            {
                Image_url = DefaultImageUrl;
            }
            else
            {
                Image_url = c.image_url;
            }

            // Reasons are copied into a fresh collection, so later changes to the response list do
            // not reach this model; a null list becomes empty.
            Unavailable_reasons = c.unavailable_reasons != null ? new ObservableCollection<string>(c.unavailable_reasons) : new ObservableCollection<string>();
        }

        /// <summary>
        /// 获取BitmapImage
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private BitmapImage GetBitmapImage(string url)
        {
            // Returns an uninitialized BitmapImage when url is null or empty. Otherwise it loads
            // from the absolute URI, and a relative or malformed url throws UriFormatException
            // from the Uri constructor.
            BitmapImage bitmapImage = new BitmapImage();
            if (!string.IsNullOrEmpty(url))
            {
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(url, UriKind.Absolute);
                bitmapImage.EndInit();
                return bitmapImage;
            }
            return bitmapImage;
        }

        /// <summary>
        /// 获取URL图片
        /// </summary>
        /// <param name="imageUrl"></param>
        /// <returns></returns>
        public ImageSource GetImage(string imageUrl)
        {
            // A null or empty url returns null without any request.
            if (string.IsNullOrEmpty(imageUrl))
            {
                return null;
            }
            ImageSource imgSource;
            try
            {
                // Blocks the calling thread while the download runs. A failed download yields null
                // bytes, the MemoryStream constructor then throws ArgumentNullException, and the
                // catch turns that into a null result, as it does for data that cannot be decoded.
                imgSource = BitmapFrame.Create(new MemoryStream(GetImageFromResponse(imageUrl, null)),
            BitmapCreateOptions.None, BitmapCacheOption.Default);
                return imgSource;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="url"></param>
        /// <param name="cookie"></param>
        /// <returns></returns>
        private byte[] GetImageFromResponse(string url, string cookie = null)
        {
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                // The cookie header is added only when the argument has non-whitespace text;
                // GetImage always passes null, so no cookie is sent from there.
                if (!string.IsNullOrWhiteSpace(cookie))
                {
                    webRequest.Headers[HttpRequestHeader.Cookie] = cookie;
                }
                using (Stream stream = webRequest.GetResponse().GetResponseStream())
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        byte[] buffer = new byte[1024];
                        var readBytes = 0;

                        // The loop writes before it reads, so the first pass writes zero bytes and
                        // each later pass writes the chunk read by the pass before. For example, a
                        // 2500-byte body reads 1024, 1024, 452, then 0; the 0 ends the loop with
                        // all 2500 bytes written.
                        do
                        {
                            memoryStream.Write(buffer, 0, readBytes);
                            readBytes = stream.Read(buffer, 0, buffer.Length);
                        }
                        while (readBytes != 0);

                        return memoryStream.ToArray();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from creating the request, getting the response or reading it ends
                // here as a null result.
                return null;
            }
        }
        /// <summary>
        /// 当前优惠券在集合中的索引
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 是否已使用
        /// </summary>
        public bool IsUsed { get; set; }
        /// <summary>
        /// 默认图片url
        /// </summary>
        public string DefaultImageUrl { get; set; }
        /// <summary>
        /// 订单ID
        /// </summary>
        private string id;
        /// <summary>
        /// 订单ID
        /// </summary>
        public string Id
        {
            get => id; set
            {
                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool isSelectd;
        /// <summary>
        /// 选中状态
        /// </summary>
        public bool IsSelectd
        {
            get
            {
                return isSelectd;
            }
            set
            {
                // ShowQuickKey becomes "Visible" only when the coupon is usable and is being
                // selected; selecting an unusable coupon keeps it "Collapsed".
                if (value && IsUsed)
                {
                    ShowQuickKey = "Visible";
                }
                else
                {
                    ShowQuickKey = "Collapsed";
                }

                isSelectd = value;
                OnPropertyChanged(nameof(IsSelectd));
            }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool isChecked;
        /// <summary>
        /// 选中状态
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // Follows the same rule as IsSelectd and writes the same ShowQuickKey, so
                // whichever of the two was set last decides it.
                if (value && IsUsed)
                {
                    ShowQuickKey = "Visible";
                }
                else
                {
                    ShowQuickKey = "Collapsed";
                }

                isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }
        /// <summary>
        /// 是否有效
        /// </summary>
        private bool is_valid = true;
        /// <summary>
        /// 选中状态
        /// </summary>
        public bool Is_valid
        {
            get
            {
                return is_valid;
            }
            set
            {
                is_valid = value;
                OnPropertyChanged(nameof(Is_valid));
            }
        }
        /// <summary>
        /// 显示快捷键
        /// </summary>
        private string showQuickKey = "Collapsed";
        /// <summary>
        /// 显示快捷键
        /// </summary>
        public string ShowQuickKey
        {
            get { return showQuickKey; }
            set
            {
                showQuickKey = value;
                OnPropertyChanged(nameof(ShowQuickKey));
            }
        }

        /// <summary>
		/// 券标题
		/// </summary>
		private string title;
        /// <summary>
        /// 券标题
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
		/// 注释
		/// </summary>
		private string sub_title;
        /// <summary>
        /// 注释
        /// </summary>
        public string Sub_title
        {
            get
            {
                return sub_title;
            }
            set
            {
                sub_title = value;
                OnPropertyChanged(nameof(Sub_title));
            }
        }

        /// <summary>
		/// 图片类型(优惠券1、现金券2、特殊卡(无图)3)
		/// </summary>
		private string _image_type;
        /// <summary>
        /// 图片类型(优惠券1、现金券2、特殊卡(无图)3)
        /// </summary>
        public string Image_type
        {
            get
            {
                return _image_type;
            }
            set
            {
                _image_type = value;
                OnPropertyChanged(nameof(Image_type));
            }
        }

        /// <summary>
		/// 券类型(整单满减1、折扣2、赠品3、兑换券4)
		/// </summary>
		private string type;
        /// <summary>
        /// 券类型(整单满减1、折扣2、赠品3、兑换券4)
        /// </summary>
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                // Two resource keys are chosen: fileStr for TitleImageUrl and fileStr1 for
                // DefaultImageUrl. A type outside "0" to "3" keeps these defaults.
                String fileStr = "Tfullminuscoupons";
                String fileStr1 = "Fullminuscoupons";
                if (type == "1")
                {
                    // Under type "1", Image_type "1" and "2" each pick their own pair; anything
                    // else, including null, keeps the default pair.
                    if (!String.IsNullOrEmpty(Image_type) && Image_type == "1")
                    {
                        fileStr = "Tvoucherscoupons";
                        fileStr1 = "Voucherscoupons";
                    }
                    else if (!String.IsNullOrEmpty(Image_type) && Image_type == "2")
                    {
                        fileStr = "Tcashcoupons";
                        fileStr1 = "Cashcoupons";
                    }
                    else
                    {
                        fileStr = "Tfullminuscoupons";
                        fileStr1 = "Fullminuscoupons";
                    }
                    fullMinVisible = "Visible";
                }
                else if (type == "0")
                {
                    // Type "0" selects the discount pair and shows DiscountVisible.
                    fileStr = "Tdiscountcoupons";
                    fileStr1 = "Discountcoupons";
                    DiscountVisible = "Visible";
                }
                else if (type == "2")
                {
                    // Type "2" picks among three pairs by Image_type in the same way, then marks
                    // full-minus visible and blanks Amount.
                    if (!String.IsNullOrEmpty(Image_type) && Image_type == "1")
                    {
                        fileStr = "Tgiftcoupons";
                        fileStr1 = "Giftcoupons";
                    }
                    else if (!String.IsNullOrEmpty(Image_type) && Image_type == "2")
                    {
                        fileStr = "Tcommoditycoupons";
                        fileStr1 = "Commoditycoupons";
                    }
                    else
                    {
                        fileStr = "Texchangecoupons";
                        fileStr1 = "Exchangecoupons";
                    }
                    fullMinVisible = "Visible";
                    Amount = "";
                }
                else if (type == "3")
                {
                    // Type "3" changes only the images and touches neither visibility flag.
                    fileStr = "Tfixedcoupons";
                    fileStr1 = "Fixedcoupons";
                }
                // Checked after the branches: an unusable coupon swaps only the title image for
                // "NoUseCoupons" and keeps the default image from its type. For example, type "0"
                // with IsUsed false keeps "Discountcoupons" as DefaultImageUrl.
                if (!IsUsed)
                {
                    fileStr = "NoUseCoupons";
                }
                // Both keys must exist in the application resources, since each lookup result is
                // converted with ToString; the stored values are those strings, not the resource
                // objects.
                TitleImageUrl = Application.Current.Resources[fileStr].ToString();
                DefaultImageUrl = Application.Current.Resources[fileStr1].ToString();
                OnPropertyChanged(nameof(Type));
            }
        }
        /// <summary>
        /// 满减是否显示
        /// </summary>
        private string fullMinVisible = "Hidden";
        /// <summary>
        /// 满减是否显示
        /// </summary>
        public string FullMinVisible
        {
            // Types "1" and "2" in the Type setter write the fullMinVisible field directly rather
            // than going through this setter.
            get { return fullMinVisible; }
            set
            {
                fullMinVisible = value;
                OnPropertyChanged(nameof(FullMinVisible));
            }
        }
        /// <summary>
        /// 折扣是否显示
        /// </summary>
        private string discountVisible = "Hidden";
        /// <summary>
        /// 折扣是否显示
        /// </summary>
        public string DiscountVisible
        {
            // Type "0" is the only branch of the Type setter that sets this to "Visible".
            get { return discountVisible; }
            set
            {
                discountVisible = value;
                OnPropertyChanged(nameof(DiscountVisible));
            }
        }
        /// <summary>
		/// 券类型名
		/// </summary>
		private string type_name;
        /// <summary>
        /// 券类型名
        /// </summary>
        public string Type_name
        {
            get { return type_name; }
            set
            {
                type_name = value;
                OnPropertyChanged(nameof(Type_name));
            }
        }

        /// <summary>
		/// 优惠券金额
		/// </summary>
		private string amount;
        /// <summary>
        /// 优惠券金额
        /// </summary>
        public string Amount
        {
            get { return amount; }
            set
            {
                amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }
        /// <summary>
        /// 优惠券前金额
        /// </summary>
        private string preAmount = GlobalClass.CurrencySymbol;
        /// <summary>
        /// 优惠券前金额
        /// </summary>
        public string PreAmount
        {
            // Defaults to GlobalClass.CurrencySymbol as read when the model is constructed; a
            // later change to that symbol does not reach an existing model.
            get { return preAmount; }
            set
            {
                preAmount = value;
                OnPropertyChanged(nameof(PreAmount));
            }
        }
        /// <summary>
        /// 折扣率
        /// </summary>
        private string rate;
        /// <summary>
        /// 折扣率
        /// </summary>
        public string Rate
        {
            get { return rate; }
            set
            {
                rate = value;
                OnPropertyChanged(nameof(Rate));
            }
        }
        /// <summary>
        /// 生效时间描述
        /// </summary>
        private string valid_time_desc;
        /// <summary>
        /// 生效时间描述
        /// </summary>
        public string Valid_time_desc
        {
            get { return valid_time_desc; }
            set
            {
                valid_time_desc = value;
                OnPropertyChanged(nameof(Valid_time_desc));
            }
        }

        /// <summary>
		/// 目标金额
		/// </summary>
		private string target_amount;
        /// <summary>
        /// 目标金额
        /// </summary>
        public string Target_Amount
        {
            get { return target_amount; }
            set
            {
                target_amount = value;
                OnPropertyChanged(nameof(Target_Amount));
            }
        }

        /// <summary>
		/// 富文本描述
		/// </summary>
		private string target_amount_desc;
        /// <summary>
        /// 富文本描述
        /// </summary>
        public string Target_amount_desc
        {
            get { return target_amount_desc; }
            set
            {
                target_amount_desc = value;
                // Target_Amount must be non-null here, since Contains and Split take it as the
                // search text. For example, "Spend 100 to use" with amount "100" splits into
                // "Spend " and " to use", giving desc1 "Spend ", desc2 "100" and desc3 " to use".
                if (target_amount_desc.Contains(Target_Amount))
                {
                    var strs = target_amount_desc.Split(new string[] { Target_Amount }, StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Length > 1)
                    {
                        Target_amount_desc1 = strs[0];
                        Target_amount_desc2 = Target_Amount;
                        Target_amount_desc3 = strs[1];
                    }
                    else
                    {
                        // One piece means the amount sat at the start or end of the text. For
                        // example, "100 off" leaves only " off" once empty entries are removed, so
                        // desc2 holds the full text and desc1 and desc3 keep their earlier values.
                        Target_amount_desc2 = target_amount_desc;
                    }
                }
                else
                {
                    // With no match, the whole text goes to desc1 and the other two are cleared.
                    Target_amount_desc1 = target_amount_desc;
                    Target_amount_desc2 = "";
                    Target_amount_desc3 = "";
                }
                OnPropertyChanged(nameof(Target_amount_desc));
            }
        }
        /// <summary>
        /// 富文本描述f1
        /// </summary>
        private string target_amount_desc1;
        /// <summary>
        /// 富文本描述f1
        /// </summary>
        public string Target_amount_desc1
        {
            get { return target_amount_desc1; }
            set
            {
                target_amount_desc1 = value;
                OnPropertyChanged(nameof(Target_amount_desc1));
            }
        }
        /// <summary>
        /// 富文本描述f2
        /// </summary>
        private string target_amount_desc2;
        /// <summary>
        /// 富文本描述f2
        /// </summary>
        public string Target_amount_desc2
        {
            get { return target_amount_desc2; }
            set
            {
                target_amount_desc2 = value;
                OnPropertyChanged(nameof(Target_amount_desc2));
            }
        }
        /// <summary>
        /// 富文本描述f3
        /// </summary>
        private string target_amount_desc3;
        /// <summary>
        /// 富文本描述f3
        /// </summary>
        public string Target_amount_desc3
        {
            get { return target_amount_desc3; }
            set
            {
                target_amount_desc3 = value;
                OnPropertyChanged(nameof(Target_amount_desc3));
            }
        }
        /// <summary>
        /// 图片URL
        /// </summary>
        private string image_url;
        /// <summary>
        /// 图片URL
        /// </summary>
        public string Image_url
        {
            get { return image_url; }
            set
            {
                image_url = value;
                OnPropertyChanged(nameof(Image_url));
            }
        }

        /// <summary>
        /// 图片
        /// </summary>
        private ImageSource typeBitmap;
        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource TypeBitmap
        {
            // Nothing in this class assigns TypeBitmap; GetImage returns its image instead of
            // storing it.
            get { return typeBitmap; }
            set
            {
                typeBitmap = value;
                OnPropertyChanged(nameof(TypeBitmap));
            }
        }

        /// <summary>
		/// 图片
		/// </summary>
		private string titleImageUrl;
        /// <summary>
        /// 图片
        /// </summary>
        public string TitleImageUrl
        {
            // Holds the resource string chosen by the Type setter, or "NoUseCoupons" for an
            // unusable coupon.
            get
            {
                return titleImageUrl;
            }
            set
            {
                titleImageUrl = value;
                OnPropertyChanged(nameof(TitleImageUrl));
            }
        }

        /// <summary>
		/// 适用范围描述
		/// </summary>
		private string branch_range_desc;
        /// <summary>
        /// 适用范围描述
        /// </summary>
        public string Branch_range_desc
        {
            get { return branch_range_desc; }
            set
            {
                branch_range_desc = value;
                OnPropertyChanged(nameof(Branch_range_desc));
            }
        }


        /// <summary>
		/// 不可用原因列表
		/// </summary>
		private ObservableCollection<string> unavailable_reasons;
        /// <summary>
        /// 不可用原因列表
        /// </summary>
        public ObservableCollection<string> Unavailable_reasons
        {
            get { return unavailable_reasons; }
            set
            {
                unavailable_reasons = value;
                OnPropertyChanged(nameof(Unavailable_reasons));
                // Notification for the list goes out first, then the joined text is refreshed; for
                // example, reasons "expired" and "wrong store" give "expired,wrong store".
                UnavailableReasonstr = string.Join(",", unavailable_reasons);
            }
        }

        /// <summary>
        /// 不可用原因列表
        /// </summary>
        private string unavailableReasonstr;
        /// <summary>
        /// 不可用原因列表
        /// </summary>
        public string UnavailableReasonstr
        {
            get { return unavailableReasonstr; }
            set
            {
                unavailableReasonstr = value;
                OnPropertyChanged(nameof(UnavailableReasonstr));
            }
        }
        /// <summary>
        /// 不可用原因列表
        /// </summary>
        private string unavailableReasonstrFirst;
        /// <summary>
        /// 不可用原因列表
        /// </summary>
        public string UnavailableReasonstrFirst
        {
            // UnavailableReasonstrFirst and UnavailableReasonstrLast are stored as given; nothing
            // in this class fills them from the reason list.
            get { return unavailableReasonstrFirst; }
            set
            {
                unavailableReasonstrFirst = value;
                OnPropertyChanged(nameof(UnavailableReasonstrFirst));
            }
        }
        /// <summary>
        /// 不可用原因列表
        /// </summary>
        private string unavailableReasonstrLast;
        /// <summary>
        /// 不可用原因列表
        /// </summary>
        public string UnavailableReasonstrLast
        {
            get { return unavailableReasonstrLast; }
            set
            {
                unavailableReasonstrLast = value;
                OnPropertyChanged(nameof(UnavailableReasonstrLast));
            }
        }

        /// <summary>
        /// 使用说明文本框margin
        /// </summary>
        private Thickness showDetailMargin;
        /// <summary>
        /// 使用说明文本框
        /// </summary>
        public Thickness ShowDetailMargin
        {
            get { return showDetailMargin; }
            set
            {
                showDetailMargin = value;
                OnPropertyChanged(nameof(ShowDetailMargin));
            }
        }

        /// <summary>
        /// 内边距
        /// </summary>
        private string marginStr = "0,0,16,16";
        /// <summary>
        /// 内边距
        /// </summary>
        public string MarginStr
        {
            // CopyData replaces this default, so "0,0,16,16" survives only on models that were
            // never copied.
            get { return marginStr; }
            set
            {
                marginStr = value;
                OnPropertyChanged(nameof(MarginStr));
            }
        }
        /// <summary>
        /// 模块宽度
        /// </summary>
        private double templateWidth = 553;
        /// <summary>
        /// 模块宽度
        /// </summary>
        public double TemplateWidth
        {
            // Starts at 553 and is stored as given; this class never changes it.
            get { return templateWidth; }
            set
            {
                templateWidth = value;
                OnPropertyChanged(nameof(TemplateWidth));
            }
        }
        /// <summary>
        /// 是否换行
        /// </summary>
        private bool isLineFeed;
        /// <summary>
        /// 是否换行
        /// </summary>
        public bool IsLineFeed
        {
            get { return isLineFeed; }
            set
            {
                isLineFeed = value;
                OnPropertyChanged(nameof(IsLineFeed));
            }
        }
        /// <summary>
        /// 加载样式
        /// </summary>
        private bool showLoading;
        /// <summary>
        /// 加载样式
        /// </summary>
        public bool ShowLoading
        {
            get { return showLoading; }
            set { showLoading = value; OnPropertyChanged(nameof(ShowLoading)); }
        }
        /// <summary>
        /// 是否显示悬浮按钮
        /// </summary>
        private bool isShowReasonButton;
        /// <summary>
        /// 是否显示按钮
        /// </summary>
        public bool IsShowReasonButton
        {
            get { return isShowReasonButton; }
            set { isShowReasonButton = value; OnPropertyChanged(nameof(IsShowReasonButton)); }
        }
        /// <summary>
        /// 是否显示原因文本
        /// </summary>
        private bool isShowReasonText;
        /// <summary>
        /// 是否显示原因文本
        /// </summary>
        public bool IsShowReasonText
        {
            get { return isShowReasonText; }
            set { isShowReasonText = value; OnPropertyChanged(nameof(IsShowReasonText)); }
        }
    }
}

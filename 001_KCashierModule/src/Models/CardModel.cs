/*
 * Bindable state for a settings-style form: three option lists (ComList and TrackList of strings,
 * ScaleTypeList of ScaleInfo), each paired with a chosen or typed value (Com, Track,
 * ScaleTypeTxt), plus an IsWait flag. Every setter stores the value and then raises a change
 * notice through BaseModel, even when the value is unchanged, so bound views always refresh.
 */
using System.Collections.ObjectModel;
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class CardModel : BaseModel
    {
        /// <summary>
        /// Starts as an empty collection rather than null, so a view can bind and items can be
        /// added before anything is assigned; replacing the whole collection through the setter
        /// raises ComList, while adding to it is reported by the collection itself.
        /// </summary>
        private ObservableCollection<string> comList = new ObservableCollection<string>();
        public ObservableCollection<string> ComList
        {
            get => comList;
            set
            {
                comList = value;
                OnPropertyChanged(nameof(ComList));
            }
        }

        private string com;
        public string Com
        {
            get => com;
            set
            {
                com = value;
                OnPropertyChanged(nameof(Com));
            }
        }

        private string track;
        public string Track
        {
            get => track;
            set
            {
                track = value;
                OnPropertyChanged(nameof(Track));
            }
        }

        private ObservableCollection<string> trackList = new ObservableCollection<string>();
        public ObservableCollection<string> TrackList
        {
            get => trackList;
            set
            {
                trackList = value;
                OnPropertyChanged(nameof(TrackList));
            }
        }

        private ObservableCollection<ScaleInfo> scaleTypeList = new ObservableCollection<ScaleInfo>();
        public ObservableCollection<ScaleInfo> ScaleTypeList
        {
            get => scaleTypeList;
            set
            {
                scaleTypeList = value;
                OnPropertyChanged(nameof(ScaleTypeList));
            }
        }

        /// <summary>
        /// Holds text, not a ScaleInfo, so this class does not tie it to an entry of ScaleTypeList.
        /// </summary>
        private string scaleTypeTxt;
        public string ScaleTypeTxt
        {
            get => scaleTypeTxt;
            set
            {
                scaleTypeTxt = value;
                OnPropertyChanged(nameof(ScaleTypeTxt));
            }
        }

        /// <summary>
        /// Only stored and announced here; nothing in this class reads it.
        /// </summary>
        private bool isWait;
        public bool IsWait
        {
            get => isWait;
            set
            {
                isWait = value;
                OnPropertyChanged(nameof(IsWait));
            }
        }
    }
}

/*
 * Holds fallback state for four ad kinds (banner, full, more, video) and declares enums naming ad
 * types and ad channels. Each kind has a failed flag and a last fallback order, each read and
 * written only through its own get/set pair. The class makes no decisions of its own: callers set
 * and read these values.
 */
namespace NeocortexData {
    public class NeocortexFallBack {
        /// <summary>
        /// Values follow declaration order from 0, so AdTypeNone is 0 and AdTypeVideo is 4.
        /// </summary>
        public enum AdTypeEnum{
            AdTypeNone, AdTypeBanner, AdTypeFull, AdTypeMore, AdTypeVideo
        }
    
        /// <summary>
        /// Eleven channels numbered 0 (AdChannelAdMob) to 10 (AdChannelVungle); inserting or
        /// reordering members shifts every later integer value.
        /// </summary>
        public enum AdChannelEnum{
            AdChannelAdMob, AdChannelFlurry, AdChannelAppLovin, AdChannelChartboost, AdChannelCustomPopup, AdChannelMoonglabs,
            AdChannelMopub, AdChannelPlayHaven, AdChannelRevmob, AdChannelVServ, AdChannelVungle
        }
    
        /// <summary>
        /// All four flags start false until a setter changes them.
        /// </summary>
        private bool isBannerFallBackFailed;
        private bool isFullFallBackFailed;
        private bool isMoreFallBackFailed;
        private bool isVideoFallBackFailed;
    
    
        /// <summary>
        /// Orders start at -1 until set; setters store any int without a range check.
        /// </summary>
        private int lastBannerFallBackOrder = -1;
        private int lastFullFallBackOrder = -1;
        private int lastMoreFallBackOrder = -1;
        private int lastVideoFallBackOrder = -1;
    
        public bool getIsBannerFallBackFailed(){
          return this.isBannerFallBackFailed;
        }
        
        public void setIsBannerFallBackFailed(bool val){
          this.isBannerFallBackFailed = val;
        }
        
        public int getLastBannerFallBackOrder(){
          return this.lastBannerFallBackOrder;
        }
        
        public void setLastBannerFallBackOrder(int val){
          this.lastBannerFallBackOrder = val;
        }
        
      public bool getIsFullFallBackFailed(){
        return this.isFullFallBackFailed;
      }
      
      public void setIsFullFallBackFailed(bool val){
        this.isFullFallBackFailed = val;
      }
      
      public int getLastFullFallBackOrder(){
        return this.lastFullFallBackOrder;
      }
        
      public void setLastFullFallBackOrder(int val){
        this.lastFullFallBackOrder = val;
      }
      
      public bool getIsMoreFallBackFailed(){
        return this.isMoreFallBackFailed;
      }
      
      public void setIsMoreFallBackFailed(bool val){
        this.isMoreFallBackFailed = val;
      }
      
      public int getLastMoreFallBackOrder(){
        return this.lastMoreFallBackOrder;
      }
        
      public void setLastMoreFallBackOrder(int val){
        this.lastMoreFallBackOrder = val;
      }
      
      public bool getIsVideoFallBackFailed(){
        return this.isVideoFallBackFailed;
      }
      
      public void setIsVideoFallBackFailed(bool val){
        this.isVideoFallBackFailed = val;
      }
      
      public int getLastVideoFallBackOrder(){
        return this.lastVideoFallBackOrder;
      }
        
      public void setLastVideoFallBackOrder(int val){
        this.lastVideoFallBackOrder = val;
      }
    }
}

#pragma warning disable 1591
// The app's Android resource ids (its R), kept by hand in the form Xamarin's build writes: one
// constant for every file or value under Resources and every @+id/ in the layouts.

namespace GCamator
{
	public partial class Resource
	{
		public partial class Color
		{
			public const int colorPrimary = 0x7f050000;

			private Color()
			{
			}
		}
		
		public partial class Dimension
		{
			public const int study48_tab_min_height = 0x7f060000;
			public const int study50_fab_margin = 0x7f060001;
			public const int study54_fab_margin = 0x7f060002;

			private Dimension()
			{
			}
		}
		
		public partial class Drawable
		{
			public const int action_home = 0x7f070000;
			public const int google = 0x7f070001;
			public const int ic_round_2aContentOff = 0x7f070002;
			public const int ic_round_2acontent = 0x7f070003;
			public const int ic_round_homeContentOff = 0x7f070004;
			public const int oneplus = 0x7f070005;
			public const int samsung = 0x7f070006;
			public const int xiaomi = 0x7f070007;

			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			public const int AVersionTextView = 0x7f080000;
			public const int AppVersion = 0x7f080001;
			public const int DownloadButton = 0x7f080002;
			public const int ExpandedView = 0x7f080003;
			public const int GcamViewExpandButton = 0x7f080004;
			public const int GcamViewExpandFrame = 0x7f080005;
			public const int ManufacturerLogo = 0x7f080006;
			public const int ModelName = 0x7f080007;
			public const int a_version = 0x7f080008;
			public const int about_card = 0x7f080009;
			public const int activateButton = 0x7f08000a;
			public const int apk_version = 0x7f08000b;
			public const int bottomBanner = 0x7f08000c;
			public const int c2aStatusTextView = 0x7f08000d;
			public const int contentParent = 0x7f08000e;
			public const int download = 0x7f08000f;
			public const int downloadProgress = 0x7f080010;
			public const int download_progress = 0x7f080011;
			public const int drawer = 0x7f080012;
			public const int expand = 0x7f080013;
			public const int expandButton = 0x7f080014;
			public const int expandButtonFrame = 0x7f080015;
			public const int expandView = 0x7f080016;
			public const int expand_item_section = 0x7f080017;
			public const int expanded_space = 0x7f080018;
			public const int faq_answer = 0x7f080019;
			public const int faq_card = 0x7f08001a;
			public const int faq_question = 0x7f08001b;
			public const int fb_page_card = 0x7f08001c;
			public const int gcamLoadingView = 0x7f08001d;
			public const int gcamNotFoundTextView = 0x7f08001e;
			public const int gcamNotFoundView = 0x7f08001f;
			public const int gcam_logo = 0x7f080020;
			public const int gcam_name = 0x7f080021;
			public const int gcambaseWebView = 0x7f080022;
			public const int gcamsRecyclerView = 0x7f080023;
			public const int hamburgerFrame = 0x7f080024;
			public const int header_logo = 0x7f080025;
			public const int header_title = 0x7f080026;
			public const int homeBut = 0x7f080027;
			public const int homeButFrame = 0x7f080028;
			public const int homeContent = 0x7f080029;
			public const int ic_headGDButtonStudy = 0x7f08002a;
			public const int lang1 = 0x7f08002b;
			public const int lang2 = 0x7f08002c;
			public const int lang3 = 0x7f08002d;
			public const int lang4 = 0x7f08002e;
			public const int lang5 = 0x7f08002f;
			public const int mainGcamView = 0x7f080030;
			public const int manufacturersRecyclerView = 0x7f080031;
			public const int nav_content_main = 0x7f080032;
			public const int nav_main_content = 0x7f080033;
			public const int pageBut = 0x7f080034;
			public const int pageButFrame = 0x7f080035;
			public const int popup_buttons = 0x7f080036;
			public const int popup_sheet = 0x7f080037;
			public const int popup_text = 0x7f080038;
			public const int popup_title = 0x7f080039;
			public const int requestGcam = 0x7f08003a;
			public const int requestGcamCardview = 0x7f08003b;
			public const int requestedGcamSuccess = 0x7f08003c;
			public const int scroll_popup = 0x7f08003d;
			public const int searchBar = 0x7f08003e;
			public const int sheet_content = 0x7f08003f;
			public const int sheet_dragger = 0x7f080040;
			public const int sheet_title = 0x7f080041;
			public const int toc2aFrameToggleButton = 0x7f080042;
			public const int youtubeView_Study = 0x7f080043;

			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			public const int about_me = 0x7f0b0000;
			public const int activity_main = 0x7f0b0001;
			public const int custom_list_item_container_view = 0x7f0b0002;
			public const int custom_root_layout = 0x7f0b0003;
			public const int faq_content = 0x7f0b0004;
			public const int faq_item = 0x7f0b0005;
			public const int gcam_item_view = 0x7f0b0006;
			public const int manufacturer_list_item = 0x7f0b0007;
			public const int popup_custom_layout = 0x7f0b0008;
			public const int popup_sheet_layout = 0x7f0b0009;
			public const int youtubeToc2a = 0x7f0b000a;

			private Layout()
			{
			}
		}
		
		public partial class String
		{
			public const int app_name = 0x7f100000;
			public const int cancel = 0x7f100001;
			public const int install = 0x7f100002;
			public const int message = 0x7f100003;
			public const int success = 0x7f100004;
			public const int popup_internet_title = 0x7f100005;
			public const int popup_internet_text = 0x7f100006;
			public const int popup_internet_button_text = 0x7f100007;
			public const int studyApp_Version = 0x7f100008;
			public const int studyA_version_ = 0x7f100009;
			public const int studyDownload_failed = 0x7f10000a;
			public const int studyDownload_success = 0x7f10000b;
			public const int studystart_download = 0x7f10000c;
			public const int studystop_download = 0x7f10000d;
			public const int studyinterstitial_ad_unit_id = 0x7f10000e;
			public const int studyyes_thats_great = 0x7f10000f;
			public const int studyyes_thats_great_part = 0x7f100010;
			public const int studyno_sadly_not = 0x7f100011;
			public const int studyno_sadly_not_part = 0x7f100012;
			public const int activate_camera2 = 0x7f100013;
			public const int gcam_not_found = 0x7f100014;
			public const int request_gcam = 0x7f100015;
			public const int requested_gcam = 0x7f100016;
			public const int faq = 0x7f100017;
			public const int about = 0x7f100018;
			public const int fb_page = 0x7f100019;
			public const int lang1 = 0x7f10001a;
			public const int lang2 = 0x7f10001b;
			public const int lang3 = 0x7f10001c;
			public const int lang4 = 0x7f10001d;
			public const int lang5 = 0x7f10001e;
			public const int about_me_text = 0x7f10001f;
			public const int study_you_gcam_does_not_work = 0x7f100020;
			public const int study_Just_report_the_non_workin = 0x7f100021;
			public const int study_the_portrait_mode_does_no = 0x7f100022;
			public const int study_Portrait_mode_is_only_suppo = 0x7f100023;
			public const int study_gcam_quality_looks_bad = 0x7f100024;
			public const int study_Your_gcam_will_be_updated_m = 0x7f100025;
			public const int study_how_to_install_the_gcam = 0x7f100026;
			public const int study_After_you_have_downloaded_t = 0x7f100027;
			public const int study_where_the_connect_camera2 = 0x7f100028;
			public const int study_Scroll_the_list_down_and_cl = 0x7f100029;
			public const int study_i_dont_see_my_phone_on_the = 0x7f10002a;
			public const int study_Just_request_and_in_few_ho = 0x7f10002b;

			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591

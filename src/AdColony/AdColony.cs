/*
 * Enumerations for the AdColony plugin: ad orientation, zone kind, in-app purchase engagement, and
 * audience metadata for gender, marital status and education level. Of these, the ad manager in
 * this program uses only AdOrientationType, and it asks for all orientations.
 */
namespace AdColony
{
    public enum AdOrientationType {
        AdColonyOrientationPortrait,
        AdColonyOrientationLandscape,
        AdColonyOrientationAll
    }

    public enum AdZoneType {
        AdColonyZoneTypeInterstitial,
        AdColonyZoneTypeBanner,
        AdColonyZoneTypeNative
    }

    public enum AdsIAPEngagementType {
        AdColonyIAPEngagementEndCard,
        AdColonyIAPEngagementOverlay
    }

    public enum AdMetadataGenderType {
       	Unknown,
       	Male,
       	Female
    }

    public enum AdMetadataMaritalStatusType {
        Unknown,
        Single,
        Married
    }

    public enum AdMetadataEducationLevelType {
       	Unknown,
       	GradeSchool,
       	SomeHighSchool,
       	HighSchool,
       	SomeCollege,
       	AssociateDegree,
       	BachelorDegree,
       	GraduateDegree
    }
}

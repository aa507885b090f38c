public static class MAppConstants {
  public const string SCENE_MAIN = "main";
  public const string SCENE_ONBOARDING = "onboarding";
  public const string SCENE_CAMERA = "camera";
  public const string SCENE_TERMS = "terms";
  public const string SCENE_INFO = "info";
  public const string SCENE_SCAN = "scan";
  public const string SCENE_SPIN = "spin";
  public const string SCENE_WIN = "win";
  public const string SCENE_PRIZES = "prizes";
  public const string SCENE_TICKETS = "tickets";
  public const string SCENE_QUIZ = "quiz";

  public const string TERMS_ACCEPTED = "LegalAccept";
  public const string COMPLETED_ONBOARDING = "CompletedOnboarding";
  public const string COMPLETED_ONBOARDING_NEWVERSION = "CompletedOnboardingNewVersion";
  public const string CAMERA_FIRSTRUN = "CameraFirstRun";
}

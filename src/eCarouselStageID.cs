/// <summary>
/// The stages of the main menu, in the order of CarouselController.carouselStages.
/// </summary>
public enum eCarouselStageID
{
    Unknown = -1,
    Main = 0,
    Player,
    TrophyRoom,
    Games,
    Tournaments,
}

/*
 * Carousel item naming the stage that NextStageID returns.
 */
using UnityEngine;

public class FolderCarouselItem : CarouselItem {

    public eCarouselStageID nextStageID;

    public eCarouselStageID NextStageID()
    {
        return nextStageID;
    }
}

/*
 * Carousel item storing a game type and a tournament configuration.
 */
using UnityEngine;

public class GameCarouselItem : CarouselItem {

	public Bullsi.GameType gameType;

    public TournamentConfig tournamentConfig;
}

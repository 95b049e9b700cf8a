namespace GameLogic
{
}

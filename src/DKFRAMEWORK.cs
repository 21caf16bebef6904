namespace DKFRAMEWORK
{
}

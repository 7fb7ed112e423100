// The namespace of the server's JSON messages that the in-game screen imports; none of its types is used here.
namespace jsonMessages
{
}

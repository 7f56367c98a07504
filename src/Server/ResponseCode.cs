/*
 * Integer status codes; Ok is compared against each server response's Code.
 */
namespace Idle.Server.Local
{
    public static class ResponseCode
    {
	    public static int Ok = 200;
	    public static int BadRequest = 450;
    }
}

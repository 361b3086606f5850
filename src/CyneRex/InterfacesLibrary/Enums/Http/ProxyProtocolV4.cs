namespace CyneRex.InterfacesLibrary.Enums.Http
{
    public enum ProxyProtocolV4
    {
        HTTP = 0,
        SOCKS4 = 1,
        SOCKS5 = 2
    }
}

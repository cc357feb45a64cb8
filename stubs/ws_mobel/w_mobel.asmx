<%-- Stand-in for the maker's ws_mobel web service, written from how the back end calls it; code in bin/ws_mobel.dll. --%>
<%@ WebService Language="C#" Class="ws_mobel.w_mobel, ws_mobel" %>

<%@ WebService Language="C#" CodeBehind="MovieSearch.asmx.cs" Class="VideoClub.Web.MovieSearch" %>

<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Stemplingsur_Weblogg.Default" %>
<!DOCTYPE html>
<html>
<head><title>Stemplingsur - Weblogg</title></head>
<body>
    <form id="form1" runat="server">
        <dx:ASPxGridView ID="gvLogg" runat="server" ClientInstanceName="gvLogg"
            OnCustomCallback="gvLogg_CustomCallback" OnCustomGroupDisplayText="gvLogg_CustomGroupDisplayText">
            <Columns>
                <dx:GridViewDataColumn FieldName="Name" Caption="Navn" />
                <dx:GridViewDataColumn FieldName="Status" Caption="Status" />
                <dx:GridViewDataColumn FieldName="TimestampInn" Caption="Inntid" />
                <dx:GridViewDataColumn FieldName="OrderNo" Caption="Ordre" />
                <dx:GridViewDataColumn FieldName="TaskNo" Caption="Aktivitet" />
                <dx:GridViewDataColumn FieldName="Location" Caption="Posisjon" />
                <dx:GridViewDataColumn FieldName="Eksternal" Caption="Ekstern" />
            </Columns>
            <Templates>
                <TitlePanel>
                    <dx:ASPxButton ID="btnVisStatus0" runat="server" Text="Alle" GroupName="view">
                        <ClientSideEvents CheckedChanged="function(s, e) { gvLogg.PerformCallback('Getdata'); }" />
                    </dx:ASPxButton>
                    <dx:ASPxButton ID="btnVisStatus1" runat="server" Text="Inn" GroupName="view">
                        <ClientSideEvents CheckedChanged="function(s, e) { gvLogg.PerformCallback('Getdata'); }" />
                    </dx:ASPxButton>
                    <dx:ASPxButton ID="btnVisStatus2" runat="server" Text="Ut" GroupName="view">
                        <ClientSideEvents CheckedChanged="function(s, e) { gvLogg.PerformCallback('Getdata'); }" />
                    </dx:ASPxButton>
                    |
                    <dx:ASPxButton ID="btnGroupClear" runat="server" Text="Ingen gruppering" GroupName="group">
                        <ClientSideEvents CheckedChanged="function(s, e) { gvLogg.PerformCallback('cleargroup'); }" />
                    </dx:ASPxButton>
                    <dx:ASPxButton ID="btnGroupLocation" runat="server" Text="Posisjon" GroupName="group">
                        <ClientSideEvents CheckedChanged="function(s, e) { gvLogg.PerformCallback('groupLocation'); }" />
                    </dx:ASPxButton>
                    <dx:ASPxButton ID="btnGroupEmployee" runat="server" Text="Ansatt" GroupName="group">
                        <ClientSideEvents CheckedChanged="function(s, e) { gvLogg.PerformCallback('groupEmployee'); }" />
                    </dx:ASPxButton>
                    |
                    <dx:ASPxButton ID="btnPrint" runat="server" Text="Skriv ut" OnClick="btnPrint_Click" />
                    <dx:ASPxButton ID="btnCrewList" runat="server" Text="Mannskapsliste" AutoPostBack="false">
                        <ClientSideEvents Click="function(s, e) { popCrewListDate.Show(); }" />
                    </dx:ASPxButton>
                </TitlePanel>
                <FooterRow>
                    <dx:ASPxTextBox ID="lblStatus" runat="server" ReadOnly="true" Text='<%# Session["LastUpdate"] %>' />
                    <%# (Session["appVersion"] as Stemplingsur_Weblogg.Models.ApkVersion ?? new Stemplingsur_Weblogg.Models.ApkVersion()).Version %>
                </FooterRow>
            </Templates>
        </dx:ASPxGridView>
        <dx:ASPxTimer ID="timRefresh" runat="server" Enabled="false">
            <ClientSideEvents Tick="function(s, e) { gvLogg.PerformCallback('Getdata'); }" />
        </dx:ASPxTimer>
        <dx:ASPxPopupControl ID="popCrewListDate" runat="server" ClientInstanceName="popCrewListDate"
            HeaderText="Mannskapsliste for dato" OnWindowCallback="popCrewListDate_WindowCallback">
            <ClientSideEvents EndCallback="function(s, e) { if (s.cp_redirect) window.location.href = 'ReportPage.aspx?report=crewlist'; }" />
            <ContentCollection>
                <dx:PopupControlContentControl runat="server">
                    <dx:ASPxDateEdit ID="dteCrewListDate" runat="server" />
                    <dx:ASPxButton ID="btnSelectDateOk" runat="server" Text="OK" AutoPostBack="false">
                        <ClientSideEvents Click="function(s, e) { popCrewListDate.Hide(); popCrewListDate.PerformCallback(''); }" />
                    </dx:ASPxButton>
                </dx:PopupControlContentControl>
            </ContentCollection>
        </dx:ASPxPopupControl>
    </form>
</body>
</html>

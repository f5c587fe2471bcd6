#!/bin/bash
# Local mail servers for testing the mail stand-ins (stubs/EASendMail, EAGetMail, ActiveUp.Net, CDO)
# and the service's mail code: Debian's exim4 (SMTP, port 25) and dovecot (POP3 110, IMAP 143, IMAPS 993 with the package's own certificate), both
# on 127.0.0.1 only, plain authentication without TLS. Local mailboxes:
#   user "helpdesk", password "helpdesk", address helpdesk@localhost (Maildir in /home/helpdesk).
# A second one for the seeded end user, enduser/enduser (enduser@localhost): the service test reads the
# notifications sent to the end user there, so the service's own mailbox does not take them in as requests.
# Mail to any @localhost address of that user is delivered into the mailbox that POP3/IMAP read.
# Run as root; safe to run again (it rewrites the same config and starts or reloads the daemons).
# Usage: bash stubs/mailserver-setup.sh        (MAIL_USER / MAIL_PASS override the account)
set -e
MAIL_USER=${MAIL_USER:-helpdesk}
MAIL_PASS=${MAIL_PASS:-helpdesk}
MAIL_USER2=${MAIL_USER2:-enduser}
MAIL_PASS2=${MAIL_PASS2:-enduser}

if ! command -v dovecot >/dev/null || ! [ -x /usr/sbin/exim4 ] || ! [ -e /usr/share/dovecot/protocols.d/pop3d.protocol ] || ! [ -e /usr/share/dovecot/protocols.d/imapd.protocol ]; then
    apt-get update -q >/dev/null
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q dovecot-pop3d dovecot-imapd exim4-daemon-light >/dev/null
fi

# The mailbox accounts (system users, so exim can deliver to them and dovecot can read them).
for U in "$MAIL_USER:$MAIL_PASS" "$MAIL_USER2:$MAIL_PASS2"; do
id "${U%%:*}" >/dev/null 2>&1 || useradd -m -s /usr/sbin/nologin "${U%%:*}"
echo "$U" | chpasswd
HOME_DIR=$(getent passwd "${U%%:*}" | cut -d: -f6)
for d in cur new tmp; do mkdir -p "$HOME_DIR/Maildir/$d"; done
chown -R "${U%%:*}:" "$HOME_DIR/Maildir"
done

# dovecot: POP3 and IMAP on 127.0.0.1, Maildir, plain passwords accepted without TLS.
cat > /etc/dovecot/local.conf <<EOF
listen = 127.0.0.1
protocols = imap pop3
ssl = yes
disable_plaintext_auth = no
auth_mechanisms = plain login
mail_location = maildir:~/Maildir
passdb {
  driver = passwd-file
  args = scheme=PLAIN username_format=%n /etc/dovecot/helpdesk.passwd
}
EOF
printf '%s:{PLAIN}%s\n' "$MAIL_USER" "$MAIL_PASS" "$MAIL_USER2" "$MAIL_PASS2" > /etc/dovecot/helpdesk.passwd
chmod 640 /etc/dovecot/helpdesk.passwd
chgrp dovecot /etc/dovecot/helpdesk.passwd 2>/dev/null || true

# exim4: local delivery only, listening on 127.0.0.1, delivering into ~/Maildir; AUTH PLAIN/LOGIN
# offered without TLS and checked against the same account.
cat > /etc/exim4/update-exim4.conf.conf <<EOF
dc_eximconfig_configtype='local'
dc_other_hostnames='localhost'
dc_local_interfaces='127.0.0.1'
dc_readhost=''
dc_relay_domains=''
dc_minimaldns='false'
dc_relay_nets=''
dc_smarthost=''
CFILEMODE='644'
dc_use_split_config='true'
dc_hide_mailname=''
dc_mailname_in_oh='true'
dc_localdelivery='maildir_home'
EOF
cat > /etc/exim4/conf.d/main/00_helpdesk-localmacros <<EOF
disable_ipv6 = true
EOF
cat > /etc/exim4/conf.d/auth/20_helpdesk-plain <<EOF
helpdesk_plain:
  driver = plaintext
  public_name = PLAIN
  server_prompts = :
  server_condition = \${if and {{eq{\$auth2}{$MAIL_USER}}{eq{\$auth3}{$MAIL_PASS}}}}
  server_set_id = \$auth2
  server_advertise_condition = true
helpdesk_login:
  driver = plaintext
  public_name = LOGIN
  server_prompts = "Username:: : Password::"
  server_condition = \${if and {{eq{\$auth1}{$MAIL_USER}}{eq{\$auth2}{$MAIL_PASS}}}}
  server_set_id = \$auth1
  server_advertise_condition = true
EOF
update-exim4.conf

# Start, or reload when already running.
if doveadm reload >/dev/null 2>&1; then :; else dovecot; fi
mkdir -p /run/exim4 && chown Debian-exim: /run/exim4
PID=$(cat /run/exim4/exim.pid 2>/dev/null || true)
if [ -n "$PID" ] && kill -0 "$PID" 2>/dev/null; then kill -HUP "$PID"; else /usr/sbin/exim4 -bd -q1m; fi

# Wait until all three ports answer.
for port in 25 110 143 993; do
    i=0
    until (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null || [ $i -ge 50 ]; do sleep 0.2; i=$((i+1)); done
done 2>/dev/null
echo "mail servers up on 127.0.0.1: smtp 25, pop3 110, imap 143, imaps 993; account $MAIL_USER/$MAIL_PASS ($MAIL_USER@localhost)"
